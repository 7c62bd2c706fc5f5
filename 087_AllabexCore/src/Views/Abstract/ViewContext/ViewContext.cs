using Allabex.Core.Multithreading;

namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// Where and how a view is shown, and how its presenter's background work is shown.
    /// </summary>
    public class ViewContext
    {
        public ViewContext()
        {
            ViewShowMode = ViewShowMode.Show;
        }

        /// <summary>The identity of the context (the view states of the views opened from it name their parent by it).</summary>
        public System.Guid ID { get; } = System.Guid.NewGuid();

        public ViewShowMode ViewShowMode { get; set; }

        /// <summary>
        /// Kind of the background handler the view's operations run in.
        /// </summary>
        public BGHandlerTypes BGHandlerType { get; set; }

        /// <summary>
        /// Whether the user may cancel the view's operations.
        /// </summary>
        public CancelPolicy CancelPolicy { get; set; }

        /// <summary>
        /// The view stays covered when an operation ends (another one follows).
        /// </summary>
        public bool SuppressBringToForegroundMode { get; set; }

        /// <summary>
        /// The view's container plays its waiting animation (an operation of the view runs); a context
        /// with no container never does.
        /// </summary>
        public virtual bool IsAnimated
        {
            get { return false; }
        }

        /// <summary>
        /// Shows again (brings to the front) the view opened in this context.
        /// </summary>
        public virtual void Show()
        {
        }

        /// <summary>
        /// Closes the view opened in this context (one with a frame of its own closes its frame; others: nothing to close).
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Text shown over the view while one of its operations runs (null: none).
        /// </summary>
        public string Text { get; set; }

        /// <summary>Takes away the text shown over the view while its operation ran (<see cref="Text"/>).</summary>
        public virtual void Unfog()
        {
            Text = null;
        }

        /// <summary>
        /// Brings the view to the front, unless it is to stay covered.
        /// </summary>
        public virtual void BringToForeground()
        {
            if (!SuppressBringToForegroundMode)
                Show();
        }

        /// <summary>
        /// Brings the view to the front after an operation that ended with <paramref name="error"/> (null: none),
        /// unless it is to stay covered; <paramref name="force"/> brings it to the front anyway.
        /// </summary>
        public virtual void BringToForeground(System.Exception error, bool force)
        {
            if (force || !SuppressBringToForegroundMode)
                Show();
        }

        /// <summary>
        /// The background handler of the operation running in this context (null: none).
        /// </summary>
        public IBackgroundHandler BackgroundHandler { get; set; }

        /// <summary>
        /// The operation of the context is over (<paramref name="error"/>: how it failed; <paramref name="cancelled"/>: it was
        /// stopped): the context forgets its handler and its host container lets go of it.
        /// </summary>
        public void ResetBackgroundHandler(System.Exception error, bool cancelled)
        {
            BackgroundHandler = null;
            var hostContainer = HostContainer;
            if (hostContainer != null)
                hostContainer.ResetBackgroundHandler(error, cancelled);
        }

        /// <summary>
        /// Whether the view's frame has been closed (the host sets it); a presenter then leaves the view alone.
        /// </summary>
        public bool IsDisposed { get; set; }

        /// <summary>
        /// Whether the view's frame has been set up and shown (its presenter opens the view in it); until then a presenter does not refresh the view.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// The host container the view is shown in (that of a <see cref="HostContainerContext"/>; null for other contexts).
        /// </summary>
        public Allabex.Core.Views.Abstract.HostContainer.IHostContainer HostContainer
        {
            get
            {
                var hostContainerContext = this as HostContainerContext;
                return hostContainerContext == null ? null : hostContainerContext.HostContainer;
            }
        }

        /// <summary>
        /// What to change in a view's context for one command of its presenter (null: keep it).
        /// </summary>
        public class OverrideProperties
        {
            public ViewShowMode? ViewShowMode { get; set; }

            /// <summary>
            /// What the view's frame shows for the command (null: the frame's own).
            /// </summary>
            public Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo FrameInfo { get; set; }

            /// <summary>
            /// Style of the view's host container for the command (null: keep it).
            /// </summary>
            public Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerStyle HostContainerStyle { get; set; }

            /// <summary>
            /// Whether the view stays covered when the command ends (null: keep it).
            /// </summary>
            public Allabex.Core.Views.Abstract.ViewContext.SuppressBringToForegroundMode? SuppressBringToForegroundMode { get; set; }

            public void ApplyTo(ViewContext viewContext)
            {
                if (ViewShowMode.HasValue)
                    viewContext.ViewShowMode = ViewShowMode.Value;
                if (SuppressBringToForegroundMode.HasValue)
                    viewContext.SuppressBringToForegroundMode = SuppressBringToForegroundMode.Value != Allabex.Core.Views.Abstract.ViewContext.SuppressBringToForegroundMode.None;
                var frameContext = viewContext as FrameContext;
                if (FrameInfo != null && frameContext != null)
                    frameContext.FrameInfo = FrameInfo;
            }
        }
    }
}
