/*
 * Runs batch report exports in two ways. In the first, the export model writes the files and
 * returns its result, and the file names in that result are cut down to bare names; an archive of
 * all the files plus a download link can be added to its HTML protocol. In the second, each
 * exported file is matched on disk, the files are saved through the primary service model as one
 * batch, and an HTML summary listing the files is built. Either way, the input is a restored or
 * passed report outcome, a JSON report layout, or a report object.
 */
namespace Allabex.WebNext.Budget.Providers;

using Allabex.Archiver;
using Allabex.Budget.DataPrimitivesParser;
using Allabex.Core;
using Allabex.Core.DataPrimitives;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Identifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.Identifiers;
using Allabex.Core.MetaSql;
using Allabex.Core.Multithreading;
using Allabex.Core.Signature;
using Allabex.Core.WebNext.Models.RemoteCall.Budget.DomainObjects;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Core.WebNext.Models.Utils.SecurityContext;
using Allabex.DbClient.DbRequest;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Providers;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class BatchExportProvider : IBatchExportProvider
{
    private readonly BasePrintDataProvider m_basePrintDataProvider;
    private readonly ModelProvider<BatchExportModel> m_modelProviderBatchExport;
    /// <summary>
    /// Used only by SaveUploadService, to save the matched files.
    /// </summary>
    private readonly ModelProvider<PrimaryServiceModel> m_primaryServiceProvider;
    /// <summary>
    /// Used only by AddArchiveLinkAsync, to pack every protocol file into one zip.
    /// </summary>
    private readonly ZipBuiltinArchiver m_archiver;
    private readonly ILogger<BatchExportProvider> m_logger;

    public BatchExportProvider(
        BasePrintDataProvider basePrintDataProvider,
        ModelProvider<BatchExportModel> modelProviderBatchExport,
        ModelProvider<PrimaryServiceModel> primaryServiceProvider,
        ILoggerFactory loggerFactory,
        ZipBuiltinArchiver archiver)
    {
        m_basePrintDataProvider = basePrintDataProvider;
        m_modelProviderBatchExport = modelProviderBatchExport;
        m_primaryServiceProvider = primaryServiceProvider;
        m_archiver = archiver;
        m_logger = loggerFactory.CreateLogger<BatchExportProvider>();
    }

    /// <summary>
    /// Exports from a report outcome and returns the model's result after ConvertResultAsync has
    /// trimmed the file names and possibly added the archive link.
    /// </summary>
    public async Task<BatchExportPrimaryService> BatchClassicAsync(ReportIdentifier reportIdentifier, ReportOutcome reportOutcome, DataSource dataSource, DirectoryInfo outputDirectory,
        ReportFormatEnum reportFormat = default, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        // With an identifier, the stored outcome replaces the passed one; without one, the passed
        // outcome's controls, title and variant name are used as they are.
        if (reportIdentifier != null)
            reportOutcome = await m_basePrintDataProvider.RestoreOutcomeAsync(reportOutcome, reportIdentifier, cancellationToken: cancellationToken);

        var model = m_modelProviderBatchExport.ResolveModel(dataSource, null, null, cancellationToken);
        var bem = await model.BatchExportManualAsync(
            reportOutcome.ReportControls,
            reportOutcome.Title,
            reportOutcome.VariantName,
            outputDirectory.FullName,
            reportFormat,
            progress,
            cancellationToken
        );
        return await ConvertResultAsync(bem, outputDirectory, cancellationToken);
    }

    /// <summary>
    /// Like BatchClassicAsync, but goes through BatchCommonService, so the files are saved and an
    /// HTML summary is returned instead of the raw result.
    /// </summary>
    public async Task<BatchReportOutcomeDto> BatchClassicServiceAsync(ReportIdentifier reportIdentifier, ReportOutcome reportOutcome, DataSource dataSource, DirectoryInfo outputDirectory,
        IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        if (reportIdentifier != null)
            reportOutcome = await m_basePrintDataProvider.RestoreOutcomeAsync(reportOutcome, reportIdentifier, cancellationToken: cancellationToken);

        var model = m_modelProviderBatchExport.ResolveModel(dataSource, null, null, cancellationToken);
        return await BatchCommonService(reportOutcome.ReportControls, reportOutcome.Title, reportOutcome.VariantName, model, outputDirectory, progress, cancellationToken);
    }

    /// <summary>
    /// Returns the model's result untouched: no title or variant name is passed, and
    /// ConvertResultAsync is not applied, so file names keep their directories and no archive link
    /// is added.
    /// </summary>
    public async Task<BatchExportPrimaryService> BatchMaketByCodeAsync(ReportObjectUser rou, DataSource dataSource, DirectoryInfo outputDirectory,
        ReportFormatEnum reportFormat = default, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        var model = m_modelProviderBatchExport.ResolveModel(dataSource, null, null, cancellationToken);
        return await model.BatchExportManualAsync(rou, null, null, outputDirectory.FullName, reportFormat, progress, cancellationToken);
    }

    public async Task<BatchExportPrimaryService> BatchMaketAsync(string reportXml, DataSource dataSource, DirectoryInfo outputDirectory,
        ReportFormatEnum reportFormat = default, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        ReportObjectUser rou = null;
        // The reportXml text is parsed as JSON. If it is null or empty, rou stays null, and the ?.
        // calls below then pass a null title and a null variant name.
        if (!string.IsNullOrEmpty(reportXml))
        {
            rou = JsonConvert.DeserializeObject<ReportObjectUser>(reportXml);
        }

        var model = m_modelProviderBatchExport.ResolveModel(dataSource, null, null, cancellationToken);
        var bem = await model.BatchExportManualAsync(
            rou,
            rou?.Variant.ParentName,
            rou?.Variant.Name,
            outputDirectory.FullName,
            reportFormat,
            progress,
            cancellationToken
        );
        return await ConvertResultAsync(bem, outputDirectory, cancellationToken);
    }

    /// <summary>
    /// Service counterpart of BatchMaketAsync: it parses the layout in the same way and then
    /// follows the save and summary path.
    /// </summary>
    public async Task<BatchReportOutcomeDto> BatchMaketServiceAsync(string reportXml, DataSource dataSource, DirectoryInfo outputDirectory,
        IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        ReportObjectUser rou = null;
        if (!string.IsNullOrEmpty(reportXml))
        {
            rou = JsonConvert.DeserializeObject<ReportObjectUser>(reportXml);
        }

        var model = m_modelProviderBatchExport.ResolveModel(dataSource, null, null, cancellationToken);
        return await BatchCommonService(rou, rou?.Variant.ParentName, rou?.Variant.Name, model, outputDirectory, progress, cancellationToken);
    }

    /// <summary>
    /// Changes the passed result in place and returns that same object.
    /// </summary>
    private async Task<BatchExportPrimaryService> ConvertResultAsync(BatchExportPrimaryService result, DirectoryInfo outputDirectory, CancellationToken cancellationToken = default)
    {
        // Leaves only the file name, so "C:\out\rep1" becomes "rep1". The service path never comes
        // through here, because SaveUploadService needs the full path.
        if (result.FileInfoCorrBcorr != null)
        {
            foreach (var item in result.FileInfoCorrBcorr)
            {
                item.FileName = Path.GetFileName(item.FileName);
            }
        }

        // Without protocol text to append to, or without a file map, no archive is made.
        if (string.IsNullOrEmpty(result.Protocol) || result.ProtocolGuidFilesMap == null)
        {
            return result;
        }

        await AddArchiveLinkAsync(result, outputDirectory, cancellationToken).ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// Packs the files from ProtocolGuidFilesMap into a zip in the output directory. It registers
    /// the zip in that map under a new GUID and appends a link to it to the protocol.
    /// </summary>
    private async Task AddArchiveLinkAsync(BatchExportPrimaryService batchExportPrimary, DirectoryInfo outputDirectory, CancellationToken cancellationToken = default)
    {
        // Any failure while packing or linking is logged and swallowed, so the export result is
        // still returned, just without the archive link.
        try
        {
            // Repeats the caller's check and also stops on an empty map or a protocol that is only
            // whitespace.
            if (batchExportPrimary.ProtocolGuidFilesMap == null || batchExportPrimary.ProtocolGuidFilesMap.Count == 0 || string.IsNullOrWhiteSpace(batchExportPrimary.Protocol))
            {
                return;
            }

            if (!outputDirectory.Exists)
            {
                return;
            }

            // The map values are the file paths; every one of them goes into the zip.
            var filePaths = batchExportPrimary.ProtocolGuidFilesMap.Values.ToList();
            // The archive name carries the local time down to the second, in the yyyyMMddHHmmss
            // form.
            var archiveName = $"all_files_{DateTime.Now:yyyyMMddHHmmss}.zip";
            var archivePath = Path.Combine(outputDirectory.FullName, archiveName);
            var archiveGuid = $"{Guid.NewGuid()}";

            m_archiver.Pack(filePaths, archivePath);

            // Putting the zip into the same GUID-to-path map lets the link's fileGuid be looked up
            // in the same way as the other exported files.
            batchExportPrimary.ProtocolGuidFilesMap.Add(archiveGuid, archivePath);
            batchExportPrimary.Protocol +=
                $"<br/><a href=\"#Meta.Report.OpenBatchFile(fileGuid='{archiveGuid}',fileName='{archiveName}')\">{Budget.LocalizableResources.BatchExportController_AddArchiveLink_Скачать_всё}</a><br/>";
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Ошибка при создании архива с файлами выгрузки");
        }
    }

    /// <summary>
    /// For each exported file, finds the matching file on disk and builds its save argument. It
    /// then saves every found file as one batch and returns the arguments, even when the list is
    /// empty.
    /// </summary>
    private async Task<List<PrimaryServiceReportArguments>> SaveUploadService(DataSource dataSource, BatchExportPrimaryService batchExportPrimaryService,
        IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        // FileName must still hold the full path here, because the directory and the name are
        // split out of it below.
        var filesByCorr = batchExportPrimaryService.FileInfoCorrBcorr;

        var result = new List<PrimaryServiceReportArguments>();
        foreach (var item in filesByCorr)
        {
            var key = item.FileName;
            var pos = key.LastIndexOf(Path.DirectorySeparatorChar);
            // Entries whose last separator falls before index 3 are skipped. For example,
            // "C:\rep1" has its separator at 2 and is dropped, while "C:\out\rep1" has it at 6 and
            // is kept.
            if (pos < 3)
                continue;

            // For "C:\out\rep1", dir is "C:\out" and mask is "rep1", the name without its
            // extension.
            var dir = key.SubString(0, pos);
            var mask = key.SubString(pos + 1);
            // Only the file of that name, with or without an extension, is taken: "rep1" matches
            // "rep1.pdf" but not "rep10.pdf".
            var files = Directory.GetFiles(dir, mask + "*")
                .Where(f => string.Equals(Path.GetFileName(f), mask, StringComparison.OrdinalIgnoreCase) ||
                            Path.GetFileName(f).StartsWith(mask + ".", StringComparison.OrdinalIgnoreCase))
                .ToArray();
            // A name with no file on disk adds no entry, so the result can be shorter than the
            // input.
            if (files.Length == 0)
                continue;

            // Per-file fields come from the entry; the document code, object code, report name and
            // date are shared by the whole batch. The cast throws if CorrBcorrFields holds a
            // different dictionary type.
            var item1 = new PrimaryServiceReportArguments
            {
                CorrFields = (Dictionary<string, List<object>>)item.CorrBcorrFields,
                CorSName = item.CorrSName,
                FileTransfer = new FileTransfer(files[0]),
                Note = item.Note,
                DocumentCode = batchExportPrimaryService.Code,
                ObjectCode = batchExportPrimaryService.ObjCode,
                VariantLink = batchExportPrimaryService.ObjectVar,
                DocumentName = batchExportPrimaryService.ReporName,
                VariantName = item.VariantName,
                NoteDate = batchExportPrimaryService.ReportDateInfo,
            };

            result.Add(item1);
        }


        // The signing flag, the certificate and the analytic descriptions are the same for every
        // file in the batch.
        var reportParams = new PrimaryServiceReportParams
        {
            IsSign = batchExportPrimaryService.IsSign,
            CertSN = batchExportPrimaryService.CertSN,
            AnaliticDescs = batchExportPrimaryService.AnaliticDescList,
        };

        var model = m_primaryServiceProvider.ResolveModel(dataSource);
        // All files go in as the items of a single batch entry, marked as coming from a batch
        // export.
        var param = new BatchPrimaryServiceReport()
        {
            List = new List<BatchPrimaryServiceReportItem> { new BatchPrimaryServiceReportItem { Items = result, Params = reportParams } },
            DataSource = dataSource,
            IsBatchExport = true,
        };
        await model.SaveAsync(param, progress, cancellationToken);
        return result;
    }

    /// <summary>
    /// Builds the summary HTML. File names are inserted without HTML encoding; correspondent names
    /// and the report name are HTML-encoded.
    /// </summary>
    private static HtmlResult ShowProtocol(List<PrimaryServiceReportArguments> filesInfo, BatchExportPrimaryService batchExportPrimaryService, bool addError)
    {
        string headerCellClass = "class='protocol-grid-table__cell protocol-grid-table__cell--head'";
        string rowClass = "class='pr-g-tb__r'";
        string cellClass = "class='pr-g-tb__c'";
        string htmlFiles = null;
        var sb = new StringBuilder();
        // The table is built only when there are files; otherwise htmlFiles stays null and adds
        // nothing when the strings are joined.
        if (filesInfo != null && filesInfo.Count > 0)
        {
            foreach (var item in filesInfo)
            {
                // Each backslash in the storage path is doubled, so C:\a\b becomes C:\\a\\b inside
                // the quoted filePath argument of the link.
                sb.AppendLine(
                    $"<tr {rowClass}><td {cellClass}><a href=\"#Meta.ReportSign.Open(filePath='{item.FileTransfer.FileStoragePath.Replace("\\", "\\\\")}', fileName='{item.FileTransfer.FileName}')\">{item.FileTransfer.FileName}</a></td><td {cellClass}>{System.Net.WebUtility.HtmlEncode(item.CorSName)}</td></tr>");
            }

            htmlFiles =
                "<TABLE CLASS='protocol-grid-table'>\n" +
                $"<thead class='protocol-grid-table__head'><tr {rowClass}><th {headerCellClass}>Файл</th><th {headerCellClass}>Корреспондент</th></tr></thead>\n" +
                "<tbody class='protocol-grid-table__body'>\n" +
                sb +
                "\n</tbody></TABLE>"
                ;
        }

        // With addError set, the "@error" marker is put after the file table; BatchCommonService
        // passes false.
        var errorTextHtml = addError ? "@error" : "";
        // The <html> and </html> tags are stripped from the export protocol so it can sit inside
        // this page. When filesInfo is null the count prints as empty.
        var protocol = "<div class=\"protocol\">\n" +
                       "            <div class=\"protocol__container\"><div class=\"protocol-card\"><div class=\"protocol-card-body protocol-card__body\">\n" +
                       "<div class=\"protocol__content-block\"><br><h1>" + System.Net.WebUtility.HtmlEncode(batchExportPrimaryService.ReporName) + "</h1><hr>\n" +
                       batchExportPrimaryService.Protocol.Replace("<html>", "").Replace("</html>", "") + "\n</div>\n" +
                       "<div class=\"protocol__content-block\"><br><h1><span id=\"info\">\n" +
                       "  <a href='#Meta.ReportSign.List()'>\n" +
                       "  " + LocalizableResources.ReportManagerModel_сохраненные_отчеты.FirstCharToUpper() + "</span></h1><hr>\n" +
                       "  </a>\n" +
                       "  \n" +
                       "</div>\n" +
                       "<div class=\"protocol-card protocol-card--expanded\">\n" +
                       " <div class=\"protocol-card-body protocol-card__body\">\n" +
                       "  <div class=\"protocol__content-block\">\n" +
                       "   <div class=\"protocol-grid  protocol-grid--expanded\">\n" +
                       "    <div class=\"protocol-grid-header protocol-grid__header\">\n" +
                       "     <div class=\"protocol-grid-header__toggle-btn protocol-grid__toggle-btn\"></div>\n" +
                       "     <div class=\"protocol-grid-header__title\">\"" + Core.DomainModels.LocalizableResources.Файлы_cd + "\" (Количество: <b>" + filesInfo?.Count + "</b>)</div>\n" +
                       "    </div>\n" +
                       "    <div class=\"protocol-grid-body protocol-grid__body\">\n" +
                       " " + htmlFiles + "\n" +
                       errorTextHtml + "\n" +
                       "    </div>\n" +
                       "   </div>\n" +
                       "  </div>\n" +
                       " </div>\n" +
                       "</div>\n" +
                       "</body>\n" +
                       "</html>\n";

        // The page body is returned together with the shared protocol header.
        var result = new HtmlResult
        {
            HtmlBody = protocol,
            HtmlHeader = Core.DomainObjects.DataHelpers.HtmlProtocolMaker.GetHeader()
        };

        return result;
    }

    /// <summary>
    /// Shared path of both service methods: export, then save the files, then build the summary,
    /// then hand back the signing settings. The save needs the raw export result, so these steps
    /// must run in this order.
    /// </summary>
    private async Task<BatchReportOutcomeDto> BatchCommonService(object controls, string title, string variantName, BatchExportModel model, DirectoryInfo outputDirectory,
        IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
    {
        // The progress reporter is not given to the export; it only reports during the save.
        var repResult = await model.BatchExportManualPrimaryServiceAsync(controls, title, variantName, outputDirectory.FullName, null, cancellationToken);
        var filesInfo = await SaveUploadService(model.DataSource, repResult, progress, cancellationToken);
        var protocol = ShowProtocol(filesInfo, repResult, false);
        // These signing settings are copied from the export result, as are the ones sent with the
        // save.
        var serviceReportParams = new PrimarySignParamsDto
        {
            IsSign = repResult.IsSign,
            CertSN = repResult.CertSN
        };
        return new BatchReportOutcomeDto { SignParams = serviceReportParams, FileInfo = filesInfo, HtmlResult = protocol };
    }
}
