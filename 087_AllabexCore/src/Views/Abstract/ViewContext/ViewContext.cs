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
        /// Text shown over the view while one of its operations runs (null: none).
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Brings the view to the front, unless it is to stay covered.
        /// </summary>
        public virtual void BringToForeground()
        {
            if (!SuppressBringToForegroundMode)
                Show();
        }
    }
}
