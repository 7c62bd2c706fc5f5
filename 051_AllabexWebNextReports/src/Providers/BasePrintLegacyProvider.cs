/*
 * Builds a print outcome for the legacy print path. It fetches the named templates through the
 * print proxy and marks one template row as checked, then prepares the outcome for the app server.
 * Unless the generate status is STOP or a non-base template is present, it then downloads the
 * attached files and certificate info. After that it loads the document through the print adapter.
 * The report manager model is resolved from the session's data source each time it is read.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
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
using Template = Allabex.Reports.DomainObjects.ReportManager.Template;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// Базовый провайдер для легаси печати
    /// </summary>
    /// <remarks>
    /// Класс описывает провайдер базовых данных для печати
    /// </remarks>
    /// <param name="userSessionAccessor"></param>
    /// <param name="printProxy"></param>
    /// <param name="reportSignListProxy"></param>
    /// <param name="reportManagerModelProvider"></param>
    /// <param name="printAdapter"></param>
    public class BasePrintLegacyProvider(
        IUserSessionAccessor userSessionAccessor,
        IProxy<PrintAdapter> printProxy,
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
        /// Метод, возвращающий объект печати
        /// </summary>
        /// <param name="sna"></param>
        /// <param name="links"></param>
        /// <param name="objDictionary"></param>
        /// <param name="docData"></param>
        /// <param name="linkTemplate"></param>
        /// <param name="printAttr"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<PrintOutcome> GetPrintOutcomeAsync(ShablonNameArgs sna, List<string[]> links, SerializableStringDictionary objDictionary, DataSet docData, int? linkTemplate = null, string printAttr = null, CancellationToken cancellationToken = default)
        {
            var po = await GetNamedShablonsAsync(sna, linkTemplate, cancellationToken);
            po.PrintAttributes = printAttr;

            // When templates exist and at least one is not a base template, the outcome returns
            // right after template preparation. No files are downloaded and no document is loaded.
            if (po.Templates?.Count > 0)
            {
                if (po.Templates.Any(template2 => !template2.IsBase))
                {
                    return po;
                }
            }

            // STOP also returns early. GetNamedShablonsAsync has already returned at STOP without
            // setting UserId, preparing the template or setting UseAppServer.
            if (po.TaskArguments.InputGenerateStatusCode == Enums.GenerateStatusEnum.STOP)
            {
                return po;
            }

            await DownloadPrilsAsync(po, sna.ObjCode, links, cancellationToken);

            // The user id argument is the session Id only when docData is null. With supplied
            // data, 0 is passed instead.
            return await printAdapter.LoadDocAsync(po, links, objDictionary, docData == null ? UserSession.Id : 0, docData, cancellationToken);
        }

        /// <summary>
        /// Скачать прилы
        /// </summary>
        /// <param name="printOutcome"></param>
        /// <param name="objCode"></param>
        /// <param name="links"></param>
        /// <param name="cancellationToken"></param>
        private async Task DownloadPrilsAsync(PrintOutcome printOutcome, string objCode, List<string[]> links, CancellationToken cancellationToken = default)
        {
            var folder = PathProvider.UserRepGenPhysical(UserSession);
            var prils = printOutcome.TaskArguments.ReportBaseParameters.PathPrils;
            if (prils != null && prils.Any())
            {
                // The keys are copied into an array first because the loop writes back into the
                // same collection.
                foreach (var key in prils.Keys.ToArray())
                {
                    var filePath = await ReportManagerModel.DownloadFileAsync(prils[key], folder, null, cancellationToken);

                    // The download result sets a protocol state: "" gives "not finished", null
                    // gives "not found", and any path gives "success".
                    var state = filePath switch
                    {
                        "" => "not finished",
                        null => "not found",
                        _ => "success"
                    };

                    printOutcome.Protocol($"{key} - {state}");

                    // Each entry now holds the local download result in place of its source value,
                    // even when that result is null or empty.
                    prils[key] = filePath;
                }

                // Certificates are requested only when files were listed and at least one link
                // exists. The link value is the second element of the first link array.
                if (links is { Count: > 0 })
                {
                    var param = new ResportSignParam(UserSession.DataSource, objCode, null, false)
                    {
                        Link = links[0][1]
                    };

                    // A certificate failure is logged and swallowed, so printing goes on with
                    // Certs left as they were.
                    try
                    {
                        var result = await reportSignListProxy.ExecuteAsync(a => a.GetCertInfoAsync(param, cancellationToken)
                            , cancellationToken).ConfigureAwait(false);

                        printOutcome.TaskArguments.ReportBaseParameters.Certs = result.CertInfoList;
                    }
                    catch (System.Exception e)
                    {
                        ErrorHelper.LogError("Error in get certificates", e);
                    }
                }
            }
        }

        /// <summary>
        /// Метод рендеринга имен шаблонов
        /// </summary>
        /// <remarks>
        /// Метод возвращает шаблоны для последующего их рендеринга
        /// </remarks>
        /// <param name="sna"></param>
        /// <param name="linkTemplate"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<PrintOutcome> GetNamedShablonsAsync(ShablonNameArgs sna, int? linkTemplate = null, CancellationToken cancellationToken = default)
        {
            var po = await printProxy.ExecuteAsync(a => a.GetNameShablonsAsync(sna, cancellationToken), cancellationToken);
            // At STOP the outcome returns untouched, before row selection, UserId, PrepareTemplate
            // and UseAppServer.
            if (po.TaskArguments.InputGenerateStatusCode == Enums.GenerateStatusEnum.STOP)
            {
                return po;
            }

            // If DataTemplate or Tables is null, the comparison is false and no row is marked.
            if (po.DataTemplate?.Tables?.Count > 0)
            {
                if (po.DataTemplate.Tables[0].Rows.Count > 0)
                {
                    DataRow[] rows;
                    // A null or non-positive linkTemplate selects all rows. For 7, the code first
                    // tries the numeric filter "LINK=7", then the quoted "LINK='7'" if nothing
                    // matched.
                    if (linkTemplate > 0)
                    {
                        rows = po.DataTemplate.Tables[0].Select($"LINK={linkTemplate}");
                        if (rows.Length == 0)
                            rows = po.DataTemplate.Tables[0].Select($"LINK='{linkTemplate}'");
                    }
                    else
                    {
                        rows = po.DataTemplate.Tables[0].Select();
                    }

                    if (rows.Length != 0)
                    {
                        // Only the first selected row gets CHECKED = 1. With no match, no row is
                        // marked and existing marks stay.
                        rows[0]["CHECKED"] = 1;
                    }
                }
            }

            po.TaskArguments.ReportBaseParameters.UserId = UserSession.Id;
            printAdapter.PrepareTemplate(po);

            po.UseAppServer = true;

            return po;
        }
    }
}
