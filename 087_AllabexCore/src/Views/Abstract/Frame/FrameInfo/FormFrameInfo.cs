using System.Drawing;

namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// What a window frame (main window, dialog, document window) shows of its view.
    /// </summary>
    public class FormFrameInfo : FrameInfo
    {
        public Point? Location { get; set; }

        public Size? MinimumSize { get; set; }

        public Size? MaximumSize { get; set; }

        public Size? AutoScrollMinSize { get; set; }

        public FormFrameWindowState? WindowState { get; set; }

        public FormFrameBorderStyle? BorderStyle { get; set; }

        public bool? MinimizeBox { get; set; }

        public bool? MaximizeBox { get; set; }

        public bool? ShowInTaskbar { get; set; }
    }
}
