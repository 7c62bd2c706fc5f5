using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// Helpers the presenters use around their models' background work and views.
    /// </summary>
    public static class ModelUtils
    {
        /// <summary>
        /// Shows the progress (<paramref name="percent"/>) and the state text of a background operation.
        /// </summary>
        public static void ShowBgState(IBackgroundHandler bgHandler, int percent, object state)
        {
            if (bgHandler == null)
                return;
            bgHandler.ReportProgress(percent, state == null ? null : state.ToString());
        }

        /// <summary>
        /// Whether the view runs in the background (a job without a shown window).
        /// </summary>
        public static bool IsInThread(IView view)
        {
            return view != null && view.ViewContext != null && view.ViewContext.ViewShowMode == ViewShowMode.Background;
        }

        /// <summary>
        /// Whether the view of the context is shown modally.
        /// </summary>
        public static bool IsViewModal(ViewContext viewContext)
        {
            return viewContext != null && viewContext.ViewShowMode == ViewShowMode.Modal;
        }

        /// <summary>
        /// Takes away the text shown over the view while its operation ran.
        /// </summary>
        public static void HideFog(ViewContext viewContext)
        {
            if (viewContext != null)
                viewContext.Text = null;
        }

        /// <summary>
        /// Fetches the file <paramref name="args"/> names from where it is stored and saves it (see
        /// <see cref="Admin.SvodFileLoader"/>).
        /// </summary>
        public static void LoadAndSaveFile(IBackgroundHandler bgHandler, Allabex.Core.Data.DataSource dataSource, Admin.SvodLoadFileArguments args)
        {
            new Admin.SvodFileLoader().LoadAndSaveFileAsync(dataSource, args, System.Threading.CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
