/*
 * Exposes POST endpoints that run batch report exports, plus one that downloads an exported file.
 * Each export action validates the model and builds an output directory under the user's physical
 * report-generation root. It then passes the request data, DataSource, that directory and
 * SignalR_Progress to the batch export provider. BatchClassic, BatchMaket and BatchMaketByCode
 * record the result's protocol-Guid-to-file map in session storage under ClientId, and
 * DownloadBatch later resolves a Guid through that same storage to stream the file. An export must
 * therefore finish before its files can be downloaded, and the Service variants return a
 * BatchReportOutcomeDto without recording any map here.
 */
extern alias WebNextCore;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Providers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using KControllerBase = Allabex.Core.WebNext.Controllers.Core.BaseController;
using ReportUtils = WebNextCore::Allabex.WebNext.Core.ReportUtils;

namespace Allabex.WebNext.Reports.Controllers
{
    /// <summary>
    /// BatchExport Контроллер
    /// </summary>
    public class BatchExportController : KControllerBase
    {
        /// <summary>
        /// Does the actual export work; every export action hands it the request data, DataSource,
        /// an output directory and SignalR_Progress.
        /// </summary>
        private readonly IBatchExportProvider _batchExportProvider;
        /// <summary>
        /// Shared between SaveFileMapAsync, which writes Guid-to-file-path entries, and
        /// DownloadBatch, which reads them back; entries are scoped by ClientId, so a download only
        /// finds files recorded for the same client.
        /// </summary>
        private readonly ISessionStorage _sessionStorage;

        /// <summary>
        /// base(deps) sets up the base controller, which supplies the PathProvider, UserSession,
        /// DataSource, SignalR_Progress, ClientId, Logger and ModelStateError members the actions
        /// use.
        /// </summary>
        public BatchExportController(
            BaseControllerDeps deps,
            IBatchExportProvider batchExportProvider,
            ISessionStorage sessionStorage) : base(deps)
        {
            _batchExportProvider = batchExportProvider;
            _sessionStorage = sessionStorage;
        }

        /// <summary>
        /// Вывод отчетов по классическому параметру
        /// </summary>
        /// <param name="requestDto">Входные данные: Идентификатор, Параметр выполнения, идентификатор директории вывода</param>
        /// <param name="cancellationToken">Токен отмены запроса</param>
        /// <returns>Возвращает результат работы</returns>
        /// <response code="200">Успешно. Возвращает объект BatchExportPrimary </response>
        [HttpPost]
        [ProducesResponseType(typeof(BatchExportPrimaryService), 202)]
        [ProducesResponseType(typeof(KsAjaxResult), 290)]
        [ProducesResponseType(typeof(KsAjaxResult), 500)]
        public async Task<ActionResult<BatchExportPrimaryService>> BatchClassic([FromBody] ReportPrintRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Invalid bodies return here, before any path is built or export started.
            if (!ModelState.IsValid) return ModelStateError();

            var identifier = requestDto.identifier;
            var outcome = requestDto.outcome;
            var rid = requestDto.rid;

            // The folder is the user's physical report-generation root plus rid with invalid
            // file-name characters replaced, so requests with the same rid share a folder;
            // constructing DirectoryInfo does not create it on disk.
            var outputDirectory = new DirectoryInfo(
                Path.Combine(
                    PathProvider.UserRepGenPhysical(UserSession, null),
                    UtilsFile.ReplaceInvalidCharacters(rid)
                ));

            // The format is fixed to PDF here, whereas BatchMaket and BatchMaketByCode take it
            // from the request.
            var res = await _batchExportProvider.BatchClassicAsync(
                                        identifier,
                                        outcome,
                                        DataSource,
                                        outputDirectory,
                                        Allabex.Reports.Core.Enums.ReportFormatEnum.PDF,
                                        SignalR_Progress,
                                        cancellationToken);

            // The map is stored before the response returns, so a DownloadBatch call with a Guid
            // from this result can find its file; if the export throws, nothing is stored.
            await SaveFileMapAsync(res, cancellationToken);
            return res;
        }

        /// <summary>
        /// Вывод отчетов по классическому параметру
        /// </summary>
        /// <param name="requestDto">Входные данные: Идентификатор, Параметр выполнения</param>
        /// <param name="cancellationToken">Токен отмены запроса</param>
        /// <returns>Возвращает результат работы</returns>
        /// <response code="200">Успешно. Возвращает объект BatchExportPrimary </response>
        [HttpPost]
        [ProducesResponseType(typeof(BatchReportOutcomeDto), 202)]
        [ProducesResponseType(typeof(KsAjaxResult), 290)]
        [ProducesResponseType(typeof(KsAjaxResult), 500)]
        public async Task<ActionResult<BatchReportOutcomeDto>> BatchClassicService([FromBody] ReportPrintRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var identifier = requestDto.identifier;
            var outcome = requestDto.outcome;
            var rid = requestDto.rid;

            var outputDirectory = new DirectoryInfo(
                Path.Combine(
                    PathProvider.UserRepGenPhysical(UserSession, null),
                    UtilsFile.ReplaceInvalidCharacters(rid)
                ));

            // Unlike BatchClassic, no format is passed and no file map is saved afterwards, so
            // this controller registers none of the result's files for DownloadBatch.
            var res = await _batchExportProvider.BatchClassicServiceAsync(
                                        identifier,
                                        outcome,
                                        DataSource,
                                        outputDirectory,
                                        SignalR_Progress,
                                        cancellationToken);

            return res;
        }

        /// <summary>
        /// Вывод отчетов по выбранному макету
        /// </summary>
        /// <param name="requestDto">Входные данные: Код отчета, Код макета, Параметр производительности выполнения.</param>
        /// <param name="cancellationToken">Токен отмены запроса</param>
        /// <returns>Возвращает результат работы</returns>
        [HttpPost]
        [ProducesResponseType(typeof(HtmlResult), 200)]
        [ProducesResponseType(typeof(KsAjaxResult), 290)]
        [ProducesResponseType(typeof(KsAjaxResult), 500)]
        public async Task<ActionResult<HtmlResult>> BatchMaketByCode([FromBody] BatchExportMaketRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            // A new Guid names the folder, so each call writes to its own directory and no Rid is
            // used.
            var outputDirectory = new DirectoryInfo(
                Path.Combine(PathProvider.UserRepGenPhysical(UserSession, null), $"{Guid.NewGuid()}"));

            ReportObjectUser rou = null;
            // The client's ReportObjectUser is used only when no Code is sent; for example, Code
            // "R1" plus an object still builds a fresh object with Variant.Code "R1", Links copied
            // to DocLinks and a null Maket.
            if (string.IsNullOrEmpty(requestDto.Code) && requestDto.ReportObjectUser != null)
            {
                rou = requestDto.ReportObjectUser;
            }

            // Links must be non-null on this path, since ToList throws on a null source.
            rou ??= new ReportObjectUser
            {
                Variant = new ReportObjectVariant { Code = requestDto.Code },
                Maket = null,
                DocLinks = requestDto.Links.ToList()
            };

            // The signer XML is built from the request's ReportObjectUser even when rou is the
            // freshly built object, so with Code set and an object sent, the new object receives
            // the sent object's signer settings.
            if (rou.Maket == null && requestDto.ReportObjectUser != null)
            {
                var xml = ReportUtils
                            .PrepareUserXML(requestDto.ReportObjectUser, true);
                rou.SignerXml = ReportUtils.GetNastrs(xml);
            }

            // Here PrintFormat comes from the request.
            var res = await _batchExportProvider.BatchMaketByCodeAsync(rou, DataSource, outputDirectory, requestDto.PrintFormat, SignalR_Progress, cancellationToken);
            await SaveFileMapAsync(res, cancellationToken);

            // Only the result's Protocol reaches the client, wrapped as HTML.
            return new HtmlResult(res.Protocol);
        }

        /// <summary>
        /// Вывод отчетов по выбранному макету
        /// </summary>
        /// <param name="requestDto">Входные данные: Код отчета, Код макета, Параметр производительности выполнения.</param>
        /// <param name="cancellationToken">Токен отмены запроса</param>
        /// <returns>Возвращает результат работы</returns>
        [HttpPost]
        [ProducesResponseType(typeof(BatchExportPrimaryService), 202)]
        [ProducesResponseType(typeof(KsAjaxResult), 290)]
        [ProducesResponseType(typeof(KsAjaxResult), 500)]
        public async Task<ActionResult<BatchExportPrimaryService>> BatchMaket([FromBody] BatchExportMaketRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var reportXml = requestDto.ReportXml;
            var rid = requestDto.Rid;

            var outputDirectory = new DirectoryInfo(
                Path.Combine(
                    PathProvider.UserRepGenPhysical(UserSession, null),
                    UtilsFile.ReplaceInvalidCharacters(rid)
                ));

            // The report XML is passed through unchanged; the folder again comes from the
            // sanitized Rid, and the format from the request.
            var res = await _batchExportProvider.BatchMaketAsync(
                                            reportXml,
                                            DataSource,
                                            outputDirectory,
                                            requestDto.PrintFormat,
                                            SignalR_Progress,
                                            cancellationToken);

            await SaveFileMapAsync(res, cancellationToken);
            return res;
        }

        /// <summary>
        /// Вывод отчетов по выбранному макету
        /// </summary>
        /// <param name="requestDto">Входные данные: Код отчета, Код макета, Параметр производительности выполнения.</param>
        /// <param name="cancellationToken">Токен отмены запроса</param>
        /// <returns>Возвращает результат работы</returns>
        [HttpPost]
        [ProducesResponseType(typeof(BatchReportOutcomeDto), 202)]
        [ProducesResponseType(typeof(KsAjaxResult), 290)]
        [ProducesResponseType(typeof(KsAjaxResult), 500)]
        public async Task<ActionResult<BatchReportOutcomeDto>> BatchMaketService([FromBody] BatchExportMaketRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var reportXml = requestDto.ReportXml;
            var rid = requestDto.Rid;

            var outputDirectory = new DirectoryInfo(
                Path.Combine(
                    PathProvider.UserRepGenPhysical(UserSession, null),
                    UtilsFile.ReplaceInvalidCharacters(rid)
                ));

            // Service variant: no print format is passed and no file map is saved after the
            // export.
            var res = await _batchExportProvider.BatchMaketServiceAsync(
                                            reportXml,
                                            DataSource,
                                            outputDirectory,
                                            SignalR_Progress,
                                            cancellationToken);

            return res;
        }

        /// <summary>
        /// Загрузка пакетной выгрузки по идентификатору протокола
        /// </summary>
        /// <param name="requestDto">Входные данные: Код пакетной выгрузки</param>       
        /// <returns>Возвращает архив с результатми работы пакета</returns>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(290, Type = typeof(KsAjaxResult))]
        [ProducesResponseType(500, Type = typeof(KsAjaxResult))]
        public ActionResult DownloadBatch([FromBody] FileNameModelRequestDto requestDto)
        {
            if (!ModelState.IsValid) return ModelStateError();

            // One NotFound result serves both the empty-Guid case and the missing-file case, so
            // the client gets the same response for each.
            var error = this.NotFound(LocalizableResources.BatchExportController_DownloadBatch_Файл_не_найден);
            
            // проверка что код пакетной выгрузки не является пустым Guid
            if (requestDto.FileGuid == Guid.Empty)
            {
                return error;
            }

            // Looks up the path under this ClientId using the Guid's default string form, which
            // has to equal the key SaveFileMapAsync stored.
            var fileFullName = _sessionStorage.Get<string>(ClientId, $"{requestDto.FileGuid}");
            // A missing entry and a file removed from disk after export both fall through to the
            // warning and NotFound.
            if (!string.IsNullOrEmpty(fileFullName) && System.IO.File.Exists(fileFullName))
            {
                var fileExtenstion = Path.GetExtension(fileFullName);
                // The MIME type is chosen from the file extension alone.
                var mimeType = Allabex.Core.Web.MimeTypes.GetMimeType2(fileExtenstion);
                // The client-facing name is the file name without its directory.
                return new FileActionResult(fileFullName, Path.GetFileName(fileFullName), mimeType, Logger);
            }

            Logger.LogWarning("DownloadBatch: Файл недоступен");
            return error;
        }

        /// <summary>
        /// Сохраняет соответствие идентификаторов протокола и файлов в хранилище сессии.
        /// </summary>
        private async Task SaveFileMapAsync(BatchExportPrimaryService batchExportPrimary, CancellationToken cancellationToken)
        {
            // A null or empty map writes nothing; otherwise entries are stored one at a time, and
            // if a write fails or is cancelled, the earlier entries stay stored.
            var filesMap = batchExportPrimary.ProtocolGuidFilesMap;
            if (filesMap != null && filesMap.Count > 0)
            {
                foreach (var file in batchExportPrimary.ProtocolGuidFilesMap)
                {
                    await _sessionStorage.PutAsync(ClientId, file.Key, file.Value, cancellationToken);
                }
            }
        }
    }
}
