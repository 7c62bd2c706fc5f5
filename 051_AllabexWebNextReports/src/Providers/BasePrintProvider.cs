/*
 * Prepares print jobs for documents and reports for the current user session. Both entry points go
 * through GetNamedShablonsAsync, which fetches template names from the print service, marks one
 * template row as chosen and prepares the outcome. GetPrintOutcomeAsync then, unless stopped or
 * given a non-base template, downloads attachments into the folder, reads certificate info and
 * loads the document data through the print adapter. The session and the report manager model are
 * resolved on each property access, so each call uses the session the accessor gives at that
 * moment.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Utils;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Enums = Allabex.Reports.Core.Enums;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// Базовый провайдер печати
    /// </summary>
    /// <remarks>
    /// Шаблоны печати документов и отчетов, сохранение настроек отчета перед печатью и загрузка
    /// данных документа в объект печати (вложения скачиваются в переданную папку).
    /// </remarks>
    public class BasePrintProvider(
        IUserSessionAccessor userSessionAccessor,
        IProxy<PrintAdapter> printProxy,
        IProxy<ReportAdapter> reportProxy,
        IProxy<ReportSignListAdapter> reportSignListProxy,
        ModelProvider<ReportManagerModel> reportManagerModelProvider,
        PrintAdapter printAdapter)
    {
        /// <summary>
        /// Сессия пользователя
        /// </summary>
        private UserSession UserSession => userSessionAccessor.UserSession;

        /// <summary>
        /// Модель менеджера отчетов
        /// </summary>
        private ReportManagerModel ReportManagerModel => reportManagerModelProvider.ResolveModel(UserSession.DataSource);

        /// <summary>
        /// Сохранение настроек отчета пользователя
        /// </summary>
        public Task<SaveResult> SaveAsync(ReportOutcome outcome, CancellationToken cancellationToken = default)
        {
            // The user id is passed as text, so the settings are saved under the calling user.
            return reportProxy.ExecuteAsync(a => a.SaveChangesAsync(outcome, UserSession.Id.ToString(), cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Шаблоны печати отчета: код объекта и XML настроек берутся из отчета.
        /// </summary>
        public Task<PrintOutcome> GetNameShablons(ReportOutcome outcome, int? linkTemplate = null)
        {
            // Only the XML and the object code are used here; the types output is discarded.
            var xml = outcome.GetXmlAndTypes(out _, out var objCode);
            var sna = new ShablonNameArgs
            {
                ObjCode = objCode,
                Title = outcome.ReportControls?.Title,
                IsReport = true,
                ReportXml = xml,
                UseReportXml = UserSession.ProjectClass.UseReportXml,
                UserId = UserSession.Id
            };
            return GetNamedShablonsAsync(sna, linkTemplate);
        }

        /// <summary>
        /// Метод, возвращающий объект печати документа
        /// </summary>
        public async Task<PrintOutcome> GetPrintOutcomeAsync(ShablonNameArgs sna, List<string[]> links, SerializableStringDictionary objDictionary, DataSet docData, string folder, int? linkTemplate = null, string printAttr = null, CancellationToken cancellationToken = default)
        {
            // The outcome comes back already prepared, with the chosen template row marked.
            var po = await GetNamedShablonsAsync(sna, linkTemplate, cancellationToken);
            po.PrintAttributes = printAttr;

            // A template that is not base is returned for the caller to report; nothing is loaded.
            if (po.Templates?.Count > 0 && po.Templates.Any(template => !template.IsBase))
            {
                return po;
            }

            // A stop from the print service ends the job here, before any file is downloaded.
            if (po.TaskArguments.InputGenerateStatusCode == Enums.GenerateStatusEnum.STOP)
            {
                return po;
            }

            // Attachments are fetched before the load, so the loaded document can find their local
            // paths.
            await DownloadPrilsAsync(po, sna.ObjCode, links, folder, cancellationToken);

            // The session user id is passed only when no document data is given; with docData
            // supplied, 0 is passed instead.
            return await printAdapter.LoadDocAsync(po, links, objDictionary, docData == null ? UserSession.Id : 0, docData, cancellationToken);
        }

        /// <summary>
        /// Метод получения имен шаблонов: отмечает выбранный шаблон (или первый) и готовит его.
        /// </summary>
        public async Task<PrintOutcome> GetNamedShablonsAsync(ShablonNameArgs sna, int? linkTemplate = null, CancellationToken cancellationToken = default)
        {
            var po = await printProxy.ExecuteAsync(a => a.GetNameShablonsAsync(sna, cancellationToken), cancellationToken);
            // On a stop, the outcome returns without a marked row, a user id or template
            // preparation.
            if (po.TaskArguments.InputGenerateStatusCode == Enums.GenerateStatusEnum.STOP)
            {
                return po;
            }

            if (po.DataTemplate?.Tables?.Count > 0 && po.DataTemplate.Tables[0].Rows.Count > 0)
            {
                // A null or non-positive linkTemplate selects every row, so the first template is
                // chosen. For example, linkTemplate 5 selects only rows with LINK=5.
                var rows = linkTemplate > 0
                    ? po.DataTemplate.Tables[0].Select($"LINK={linkTemplate}")
                    : po.DataTemplate.Tables[0].Select();
                // If no row matches the link, no template is marked and preparation still runs.
                if (rows.Length != 0)
                {
                    rows[0]["CHECKED"] = 1;
                }
            }

            // The user id must be set before PrepareTemplate, which runs on these arguments.
            po.TaskArguments.ReportBaseParameters.UserId = UserSession.Id;
            printAdapter.PrepareTemplate(po);
            po.UseAppServer = true;

            return po;
        }

        /// <summary>
        /// Скачать прилы в папку
        /// </summary>
        private async Task DownloadPrilsAsync(PrintOutcome printOutcome, string objCode, List<string[]> links, string folder, CancellationToken cancellationToken)
        {
            var prils = printOutcome.TaskArguments.ReportBaseParameters.PathPrils;
            // With no attachments, the method also returns before the certificate lookup, so Certs
            // is not filled.
            if (prils == null || !prils.Any())
            {
                return;
            }

            // Iterates a copy of the keys, because each entry's value is written back inside the
            // loop.
            foreach (var key in prils.Keys.ToArray())
            {
                var filePath = await ReportManagerModel.DownloadFileAsync(prils[key], folder, null, cancellationToken);
                // An empty path means the download did not finish, and null means the file was not
                // found; the protocol records one of these per attachment.
                var state = filePath switch
                {
                    "" => "not finished",
                    null => "not found",
                    _ => "success"
                };
                printOutcome.Protocol($"{key} - {state}");
                // The stored value becomes the local path, or the empty or null result on failure.
                prils[key] = filePath;
            }

            if (links is { Count: > 0 })
            {
                // Certificates are looked up by the second element of the first link only.
                var param = new ResportSignParam(UserSession.DataSource, objCode, null, false)
                {
                    Link = links[0][1]
                };

                // A failed lookup is logged and swallowed, which leaves Certs as it was and lets
                // printing go on.
                try
                {
                    var result = await reportSignListProxy.ExecuteAsync(a => a.GetCertInfoAsync(param, cancellationToken), cancellationToken).ConfigureAwait(false);
                    printOutcome.TaskArguments.ReportBaseParameters.Certs = result.CertInfoList;
                }
                catch (System.Exception e)
                {
                    ErrorHelper.LogError("Error in get certificates", e);
                }
            }
        }
    }
}
