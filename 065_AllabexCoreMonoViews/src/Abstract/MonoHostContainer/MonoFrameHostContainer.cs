/*
 * Binds a host container to an IMonoFrame. The frame acts as the parent frame and is released on
 * disposal. It is also the target of cancel handling, which closes the frame when there is no
 * nested form. Otherwise a busy background handler is cancelled, or an idle one is disposed and
 * the frame's icon is restored from the nested form.
 */
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.MonoViews.Abstract.Frames;

namespace Allabex.Core.MonoViews.Abstract.MonoHostContainer
{
    internal class MonoFrameHostContainer : MonoHostContainer
    {
        #region IFrameHostContainer
        /// <summary>
        /// Only code inside the assembly can set this. GetParentFrame and CancelOperation read it,
        /// so it must be assigned before cancellation reaches the branches that close the frame or
        /// set its icon.
        /// </summary>
        public IMonoFrame Frame { get; internal set; }

        #endregion

        public MonoFrameHostContainer(FrameType frameType)
            : base(frameType)
        {
        }

        protected override IFrame GetParentFrame()
        {
            return Frame;
        }

        protected override void Dispose(bool disposing)
        {
            // The frame reference is dropped only on explicit disposal, and the finally block runs
            // the base cleanup even if that step throws.
            try
            {
                if (disposing)
                {
                    Frame = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        protected override void CancelOperation()
        {
            // The handler is read once into a local, so every check below uses the same instance.
            // With no handler, a cancel request does nothing at all.
            Multithreading.IBackgroundHandler handler = BackgroundHandler;
            if (handler == null)
                return;
            if (NestedForm == null)
            {
                Frame.Close();
            }
            else
            {
                if (!handler.IsDisposed)
                {
                    if (handler.IsBusy)
                    {
                        handler.CancelOperation();
                    }
                    else
                    {
                        // An idle handler is disposed instead of cancelled, then the nested form's
                        // icon goes back on the frame and the fog is removed.
                        handler.Dispose();

                        Frame.SetIcon(NestedForm.Icon.ToBitmap());
                        Unfog();
                    }
                }
            }
        }

        protected override void SetCancelOperationText()
        {
            // тут не требуется
        }
    }
}
