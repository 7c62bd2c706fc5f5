/*
 * Exports the record given by View.Link through the model's ExportSufd on a background command,
 * with progress through OnProgress. The background delegate stores the returned file name in a
 * captured local, which the completion handler later reads. On success the handler builds an HTML
 * protocol holding either a link to the file or an error row, and shows it in the view that raised
 * the event; that view stays open. Completion and failure both clear the EOD temp folder, and a
 * failure is also saved and shown as an error.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class ExportSufdPresenter : BaseSvodSimplePresenter<IExportSufdView, ExportSufdModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.DoExport += View_DoExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;
            base.UnsubscribeFromViewEvents();
        }

        private void View_DoExport(IBaseDoExportView sender, System.EventArgs args)
        {
            var identifier = SimpleModel.OutcomeIdentifier;
            // Written inside the background delegate and read in OnCompleted; it stays null if
            // ExportSufd never returns.
            string file = null;

            var context = BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler BgHandler, out object result, object[] arguments) =>
            {
                result = null;
                file = SimpleModel.ExportSufd(BgHandler, View.Link);
                return true;
            });
            context.OnCompleted((s, e) =>
            {
                EODUtils.ClearTempFolder();

                if (e != CompleteState.Success)
                {
                    return;
                }

                var resultProtocol = SvodHtmlProtocol.GetHeaderPart("Протокол выгрузки файла...");
                resultProtocol.AppendLine("<body><table border=\"0\">");

                if (!string.IsNullOrEmpty(file))
                {
                    // Joins the directory and file name as they are and turns backslashes into
                    // slashes; for example, C:\Out\ and a.xml give C:/Out/a.xml, so the link
                    // target becomes FILE;C:/Out/a.xml.
                    var href = $"{identifier.DirectotyToSave}{file}".Replace('\\', '/');
                    resultProtocol.Append("<tr class=\"DataStyle\">");
                    resultProtocol.AppendFormat("<td>");
                    resultProtocol.AppendFormat("<span class=\"success\">Сформирован файл: <a href='{0}'>{1}</a></span>", string.Format("FILE;{0}", href), file);
                    resultProtocol.Append("</td></tr>");
                }
                else
                {
                    // A null or empty name from ExportSufd yields this error row even though the
                    // run itself counted as a success.
                    resultProtocol.Append("<tr><td class=\"error\">Ошибка создания файла экспорта!</td></tr>");
                }

                resultProtocol.AppendLine("</table>");
                resultProtocol.AppendLine(SvodHtmlProtocol.GetFooterPart().ToString());

                sender.ShowHtmlProtocol(resultProtocol.ToString());
            });
            context.OnFailed((s, e) =>
            {
                EODUtils.ClearTempFolder();
                Tasks.SaveAndShowSvodError(e.Message, e);
            });
            context.OnProgress(OnProgress);

            this.BeginBackgroundCommand("Экспорт справочников...", context);
        }
    }
}
