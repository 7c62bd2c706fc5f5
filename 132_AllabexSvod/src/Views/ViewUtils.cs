using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views
{
    /// <summary>
    /// Helpers of the views.
    /// </summary>
    public static class ViewUtils
    {
        /// <summary>
        /// Shows the state of a background operation over the view of the context.
        /// </summary>
        public static void ShowBgState(ViewContext viewContext, string message)
        {
            viewContext.Text = message;
        }

        /// <summary>
        /// Whether the view runs in the background (a job without a shown window).
        /// </summary>
        public static bool IsInThread(IView view)
        {
            return view != null && view.ViewContext != null && view.ViewContext.ViewShowMode == ViewShowMode.Background;
        }
    }
}
