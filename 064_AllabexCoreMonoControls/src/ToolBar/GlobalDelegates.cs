namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Delegate for handling a tool click event.
    /// </summary>
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    /// <summary>
    /// Delegate for handling a tool event.
    /// </summary>
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    /// <summary>
    /// Delegate for a tool key-down event.
    /// </summary>
    public delegate void ToolKeyEventHandler(object sender, ToolKeyEventArgs e);

    /// <summary>
    /// Delegate for a tool key-press event.
    /// </summary>
    public delegate void ToolKeyPressEventHandler(object sender, ToolKeyPressEventArgs e);
}
