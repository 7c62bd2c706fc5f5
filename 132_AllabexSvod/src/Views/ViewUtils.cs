using Allabex.Core.Views.Abstract.ViewContext;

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
    }
}
