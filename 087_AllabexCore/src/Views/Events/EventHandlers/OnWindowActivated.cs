using System;

namespace Allabex.Core.Views.Events.EventHandlers
{
    /// <summary>
    /// A child window of the main window was activated from the main menu.
    /// </summary>
    public delegate void OnWindowActivated(object sender, EventArgs e);
}
