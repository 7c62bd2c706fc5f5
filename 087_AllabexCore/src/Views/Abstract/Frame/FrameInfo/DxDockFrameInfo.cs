using System.Drawing;

namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// A dock pane frame of the desktop host that shows an icon on the header of its tab.
    /// </summary>
    public class DxDockFrameInfo : DockFrameInfo
    {
        /// <summary>The icon on the header of the pane's tab (null: none).</summary>
        public Image TabHeaderIcon { get; set; }
    }
}
