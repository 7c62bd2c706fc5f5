using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// A view shown in a frame of its own, of the kind <see cref="FrameType"/>.
    /// </summary>
    public class FrameContext : HostContainerContext
    {
        public FrameContext()
            : this(FrameType.Normal)
        {
        }

        public FrameContext(FrameType frameType)
        {
            FrameType = frameType;
        }

        public FrameType FrameType { get; set; }

        /// <summary>
        /// What the frame shows; null takes it from the view.
        /// </summary>
        public Frame.FrameInfo.FrameInfo FrameInfo { get; set; }

        /// <summary>
        /// The frame the view is shown in, once it is made.
        /// </summary>
        public IFrame Frame { get; set; }

        public override void Show()
        {
            if (Frame != null)
                Frame.Show(ViewShowMode.Show);
            else
                base.Show();
        }

        public override void Close()
        {
            if (Frame != null)
                Frame.Close();
            else
                base.Close();
        }
    }
}
