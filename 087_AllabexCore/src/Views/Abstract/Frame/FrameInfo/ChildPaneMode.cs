namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// How the panes of a dock area are laid out, in the order of the dock manager's pane styles.
    /// </summary>
    public enum ChildPaneMode
    {
        None,
        HorizontalSplit,
        VerticalSplit,
        TabGroup,
        SlidingGroup
    }
}
