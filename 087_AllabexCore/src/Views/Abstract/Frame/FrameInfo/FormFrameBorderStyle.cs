namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// Border of a window frame, in the order of the toolkits' form border styles.
    /// </summary>
    public enum FormFrameBorderStyle
    {
        None,
        FixedSingle,
        Fixed3D,
        FixedDialog,
        Sizable,
        FixedToolWindow,
        SizableToolWindow
    }
}
