using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// Common behaviour of frames: <see cref="Init"/> makes the container
    /// (<see cref="InitContainer"/>), takes the frame info and follows the closing of the host
    /// (<see cref="SubscribeToHostClose"/>), which the frame reports through
    /// <see cref="FrameClosing"/> and <see cref="FrameClosed"/>.
    /// </summary>
    public abstract class BaseFrame : DisposableObject, IFrame
    {
        /// <summary>
        /// The animated image shown while an operation runs; null when none.
        /// </summary>
        protected Image m_animatedImage;

        public abstract FrameType FrameType { get; }

        public FrameInfo.FrameInfo FrameInfo { get; protected set; }

        private IHostContainer m_hostContainer;

        /// <summary>
        /// The container of the frame's view; made by <see cref="InitContainer"/> when first asked for.
        /// </summary>
        public IHostContainer HostContainer
        {
            get
            {
                if (m_hostContainer == null)
                    InitContainer();
                return m_hostContainer;
            }
            protected set { m_hostContainer = value; }
        }

        public event EventHandler<CancelEventArgs> FrameClosing;

        public event EventHandler FrameClosed;

        public virtual void Init(FrameInfo.FrameInfo frameInfo)
        {
            if (HostContainer == null)
                throw new InvalidOperationException("Фрейм не создал контейнер представления.");
            if (frameInfo != null)
                FrameInfo = frameInfo;
            if (FrameInfo != null)
                ApplyFrameInfo(FrameInfo);
            SubscribeToHostClose();
        }

        /// <summary>
        /// Makes <see cref="HostContainer"/>.
        /// </summary>
        protected abstract void InitContainer();

        /// <summary>
        /// Follows the closing of the window (or pane, group) that hosts the container.
        /// </summary>
        protected abstract void SubscribeToHostClose();

        public virtual void ApplyFrameInfo(FrameInfo.FrameInfo frameInfo)
        {
        }

        public virtual void SyncNestedView(FrameInfo.FrameInfo frameInfo)
        {
        }

        public void Show()
        {
            Show(ViewShowMode.Show);
        }

        public abstract void Show(ViewShowMode viewShowMode);

        public virtual void ShowWithView(Action showView, ViewShowMode viewShowMode)
        {
            Show(viewShowMode);
            if (showView != null)
                showView();
        }

        public abstract void HookShown(Action action);

        public abstract void Close();

        public abstract void StartAnimation();

        public abstract void StopAnimation(Image image);

        public virtual IAsyncResult SendToBackground(IBackgroundHandlerInViewContext bghandler, string message, Func<string, IAsyncResult> asyncAction, ViewShowMode viewShowMode)
        {
            Show(viewShowMode);
            return HostContainer.SendToBackground(bghandler, message, asyncAction);
        }

        public virtual bool BringToForeground(Exception error, bool cancelled)
        {
            return HostContainer.BringToForeground(error, cancelled);
        }

        protected void FireFrameClosing(CancelEventArgs e)
        {
            var handler = FrameClosing;
            if (handler != null)
                handler(this, e);
        }

        protected void FireFrameClosed(EventArgs e)
        {
            var handler = FrameClosed;
            if (handler != null)
                handler(this, e);
        }
    }
}
