/*
 * Exports the dictionary links checked in the view as a background command, then builds an HTML
 * protocol that lists each file produced and shows it in the view that asked for the export. The
 * temp folder is cleared when the command completes and also when it fails. On failure the error
 * is saved and shown instead of a protocol. The DoExport handler is attached after the base
 * subscriptions and detached before them.
 */
using System;
using System.Collections.Generic;

using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict 
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    // Экспорт из Универсального справочника
    public class UniDictExportPresenter : BaseSvodSimplePresenter<IUniDictExportView, UniDictExportModel>
    {
        // Подписка на события
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.DoExport += View_DoExport;
        }

        // Отписка от событий
        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;
            base.UnsubscribeFromViewEvents();
        }

        // Выполнение экспорта
        private void View_DoExport(IBaseDoExportView sender, EventArgs args)
        {
            // Filled by the background lambda and read in OnCompleted. The completion handler
            // returns before reading it unless the state is Completed.
            List<string> files = null;
            // Read once before the command starts, so the link path and the displayed name both
            // use the same archive and directory settings.
            var identifier = SimpleModel.OutcomeIdentifier;

            BeginBackgroundCommand(
                "Экспорт справочников...",
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;
                    // The file list travels to the completion handler through the captured
                    // variable, so the command's own result stays null.
                    files = SimpleModel.Export2(bgHandler, View.CheckedLinks);
                    return true;
                }))
                .OnCompleted(delegate(object s2, CompleteState e2)
                {
                    // This runs before the state check, so the temp folder is also cleared when
                    // the command ends in any state other than Completed.
                    EODUtils.ClearTempFolder();

                    if (e2 != CompleteState.Completed)
                        return;

                    var protocolHtml = SvodHtmlProtocol.GetHeaderPart("Протокол выгрузки файла...");

                    protocolHtml.AppendLine("<body><table border=\"0\">");

                    // For an empty list the loop below adds no rows, so the protocol holds only
                    // this error row.
                    if (files.Count == 0)
                    {
                        protocolHtml.Append("<tr><td class=\"error\">Ошибка создания файла экспорта!</td></tr>");
                    }

                    foreach (var file in files)
                    {
                        // An archived entry is used as returned, and any other entry gets
                        // DirectotyToSave prefixed. Backslashes become slashes either way, so
                        // "C:\Out\" plus "a.xml" gives "C:/Out/a.xml".
                        var fileName = identifier.PackToArchive
                                            ? file.Replace('\\', '/')
                                            : string.Format("{0}{1}", identifier.DirectotyToSave, file)
                                                    .Replace('\\', '/');

                        protocolHtml.Append("<tr class=\"DataStyle\">");
                        protocolHtml.AppendFormat("<td>");
                        // The href is "FILE;" followed by the path. The visible text is just the
                        // file name when archiving, and otherwise the file as returned.
                        protocolHtml.AppendFormat("<span class=\"success\">Сформирован файл: <a href='{0}'>{1}</a></span>",
                                                string.Format("FILE;{0}", fileName),
                                                identifier.PackToArchive ? System.IO.Path.GetFileName(file) : file);

                        protocolHtml.Append("</td></tr>");
                    }

                    protocolHtml.AppendLine("</table>");
                    protocolHtml.AppendLine(SvodHtmlProtocol.GetFooterPart().ToString());
                    // Shown through sender, the view that raised DoExport.
                    sender.ShowHtmlProtocol(protocolHtml.ToString());
                })
                .OnFailed(delegate(object s3, Exception e3)
                {
                    // The failure path also clears the temp folder before the error is saved and
                    // shown.
                    EODUtils.ClearTempFolder();
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                })
                .OnProgress(OnProgress));
        }
    }
}
