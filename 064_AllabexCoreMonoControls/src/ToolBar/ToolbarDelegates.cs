namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Represents the method that will handle the event raised before a tool drops down.
    /// </summary>
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    /// <summary>
    /// Represents the method that will handle the event raised before a tool exits edit mode.
    /// </summary>
    public delegate void BeforeToolExitEditModeEventHandler(object sender, BeforeToolExitEditModeEventArgs e);

    /// <summary>
    /// Represents the method that will handle the event raised before the toolbar list drops down.
    /// </summary>
    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);
}
