using System;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// Events of a form's controls a task can be subscribed to (flags: one subscription may take several).
    /// </summary>
    [Flags]
    public enum ViewEvents
    {
        None = 0,
        ValueChanged = 1,
        SelectedTabChanged = 2,
        AfterRowActivate = 4
    }
}
