using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The settings of a grid's summary (group totals) were changed in a view.
    /// </summary>
    public class SummarySettingsEventArgs : EventArgs
    {
    }
}
