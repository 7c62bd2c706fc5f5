namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// What a dock pane frame shows of its view, and the dock area it joins.
    /// </summary>
    public class DockFrameInfo : FrameInfo
    {
        /// <summary>
        /// How the panes of the area are laid out.
        /// </summary>
        public ChildPaneMode? ChildPaneMode { get; set; }

        /// <summary>
        /// Key of the dock area the pane joins.
        /// </summary>
        public string ParentAreaPaneKey { get; set; }
    }
}
