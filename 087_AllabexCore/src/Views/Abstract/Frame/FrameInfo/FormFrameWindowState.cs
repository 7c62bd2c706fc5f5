namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// State of a window frame, in the order of the toolkits' window states.
    /// </summary>
    public enum FormFrameWindowState
    {
        Normal,
        Minimized,
        Maximized
    }
}
