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

        private ViewContext.OverrideProperties m_override;

        /// <summary>
        /// What the screen changes in this context when it is shown in it (show mode, bringing to the foreground,
        /// the frame's caption and icon): applied when set.
        /// </summary>
        public ViewContext.OverrideProperties Override
        {
            get { return m_override; }
            set
            {
                m_override = value;
                if (value == null)
                    return;
                value.ApplyTo(this);
                if (value.FrameInfo != null)
                    FrameInfo = value.FrameInfo;
            }
        }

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
