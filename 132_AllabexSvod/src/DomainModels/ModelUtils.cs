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
        public static void ShowBgState(this IBackgroundHandler bgHandler, int percent, object state)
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
        /// How the system objects (options, dictionaries) are read for <paramref name="model"/>: the
        /// loaders keep no cache (<see cref="Abstract.LoadDataContext"/>), so they are read anew.
        /// </summary>
        public static Allabex.Core.Data.CACHE_MODE SystemObjectsCacheMode(Allabex.Core.DomainModels.Abstract.ISimpleModel model)
        {
            return Allabex.Core.Data.CACHE_MODE.DontUse;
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

        /// <summary>
        /// The plain text of the HTML <paramref name="html"/> (a protocol): its text without the tags, the entities decoded.
        /// </summary>
        public static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var document = new HtmlAgilityPack.HtmlDocument();
            document.LoadHtml(html);
            return HtmlAgilityPack.HtmlEntity.DeEntitize(document.DocumentNode.InnerText);
        }

        /// <summary>
        /// The HTML protocol an operation returned as a table: the pieces of its HTML column, row after row.
        /// </summary>
        public static System.Text.StringBuilder CreateHTML(System.Data.DataTable table)
        {
            var html = new System.Text.StringBuilder();
            foreach (System.Data.DataRow row in table.Rows)
            {
                if (row.RowState != System.Data.DataRowState.Deleted && row["HTML"] != System.DBNull.Value)
                    html.Append(row["HTML"]);
            }
            return html;
        }
    }
}
