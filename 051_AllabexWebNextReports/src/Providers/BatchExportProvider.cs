/*
 * Runs batch report exports through a BatchExportModel resolved for the given data source, then
 * shapes the model's outcome in one of two ways. The plain paths return the
 * BatchExportPrimaryService from the model, usually after cutting file names down to bare names
 * and, when a protocol and a file map exist, zipping the mapped files and adding a download link
 * to the protocol. The service paths run the primary-service export instead. They find each
 * produced file on disk, save the files through a PrimaryServiceModel, and wrap the saved files,
 * signing parameters and an HTML protocol into a DTO. Report controls come either from a
 * ReportOutcome, which can be restored by identifier, or from a ReportObjectUser deserialized from
 * a JSON string. Apart from the injected collaborators, the provider keeps no state between calls.
 */
using Allabex.Archiver.Engines.SharpZipLib;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.Multithreading;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using DomainHtmlProtocolMaker = Allabex.Core.DomainObjects.DataHelpers.HtmlProtocolMaker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Reports.Providers;

/// <summary>
/// Провайдер для пакетной выгрузки отчетов.
/// </summary>
public class BatchExportProvider : IBatchExportProvider
{
    /// <summary>
    /// Базовый провайдер выгрузки данных.
    /// </summary>
    private readonly BasePrintDataProvider _basePrintDataProvider;
    /// <summary>
    /// Провайдер модели выгрузки.
    /// </summary>
    private readonly ModelProvider<BatchExportModel> _modelProviderBatchExport;
    /// <summary>
    /// Провайдер модели сервисных отчетов.
    /// </summary>
    private readonly ModelProvider<PrimaryServiceModel> _primaryServiceProvider;
    /// <summary>
    /// Логгер.
    /// </summary>
    private readonly ILogger<BatchExportProvider> _logger;
    /// <summary>
    /// Архиватор.
    /// </summary>
    private readonly SharpZipLibArchiver _archiver;

    /// <summary>
    /// Конструктор.
    /// </summary>
    public BatchExportProvider(BasePrintDataProvider basePrintDataProvider,
        ModelProvider<BatchExportModel> modelProviderBatchExport,
        ModelProvider<PrimaryServiceModel> primaryServiceProvider,
        ILogger<BatchExportProvider> logger,
        SharpZipLibArchiver archiver)
    {
        // The arguments are stored without null checks, so a missing collaborator only fails when
        // a method that uses it runs.
        _basePrintDataProvider = basePrintDataProvider;
        _modelProviderBatchExport = modelProviderBatchExport;
        _primaryServiceProvider = primaryServiceProvider;
        _logger = logger;
        _archiver = archiver;
    }

    /// <inheritdoc />
    public async Task<BatchExportPrimaryService> BatchClassicAsync(ReportIdentifier reportIdentifier, ReportOutcome reportOutcome, DataSource dataSource, DirectoryInfo outputDirectory, ReportFormatEnum reportFormat = ReportFormatEnum.None, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        // When an identifier is given, the restored outcome replaces the one passed in; otherwise
        // the caller's outcome supplies ReportControls, Title and VariantName as it is.
        if (reportIdentifier != null)
            reportOutcome = await _basePrintDataProvider.RestoreOutcomeAsync(reportOutcome, reportIdentifier, cancellationToken: cancellationToken);

        // The model is resolved again on every call, so each export runs against the data source
        // passed to that call.
        var model = _modelProviderBatchExport.ResolveModel(dataSource, cancellationToken: cancellationToken);
        var result = await model.BatchExportManualAsync(reportOutcome.ReportControls, reportOutcome.Title, reportOutcome.VariantName, outputDirectory.FullName, reportFormat, progress, cancellationToken: cancellationToken);

        // The raw result goes through ConvertResultAsync, which changes it in place and may append
        // an archive link before it is returned.
        return await ConvertResultAsync(result, outputDirectory, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<BatchReportOutcomeDto> BatchClassicServiceAsync(ReportIdentifier reportIdentifier, ReportOutcome reportOutcome, DataSource dataSource, DirectoryInfo outputDirectory, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        // Same restore rule as BatchClassicAsync: an identifier makes the restored outcome win
        // over the one supplied.
        if (reportIdentifier != null)
            reportOutcome = await _basePrintDataProvider.RestoreOutcomeAsync(reportOutcome, reportIdentifier, cancellationToken: cancellationToken);

        var model = _modelProviderBatchExport.ResolveModel(dataSource, cancellationToken: cancellationToken);
        // Hands the controls to the shared service pipeline, which exports, saves the files
        // through the primary-service model and builds the HTML protocol.
        return await BatchCommonService(reportOutcome.ReportControls, reportOutcome.Title, reportOutcome.VariantName, model, outputDirectory, progress, cancellationToken);

    }

    /// <inheritdoc />
    public async Task<BatchExportPrimaryService> BatchMaketByCodeAsync(ReportObjectUser rou, DataSource dataSource, DirectoryInfo outputDirectory, ReportFormatEnum reportFormat = ReportFormatEnum.None, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        var model = _modelProviderBatchExport.ResolveModel(dataSource, cancellationToken: cancellationToken);
        // The ReportObjectUser is passed as the controls, with null title and null variant name.
        var result = await model.BatchExportManualAsync(rou, null, null, outputDirectory.FullName, reportFormat, progress, cancellationToken: cancellationToken);

        // The result is returned without ConvertResultAsync, so file names keep the paths the
        // model set and no archive link is added.
        return result;
    }

    /// <inheritdoc />
    public async Task<BatchExportPrimaryService> BatchMaketAsync(string reportXml, DataSource dataSource, DirectoryInfo outputDirectory, ReportFormatEnum reportFormat = ReportFormatEnum.None, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        ReportObjectUser? rou = null;
        // The string is read as JSON with Newtonsoft. A null or empty string leaves rou null, so
        // the export runs with null controls, title and variant name.
        if (!string.IsNullOrEmpty(reportXml))
        {
            rou = JsonConvert.DeserializeObject<ReportObjectUser>(reportXml);
        }

        var model = _modelProviderBatchExport.ResolveModel(dataSource, cancellationToken: cancellationToken);
        // Title and variant name come from the deserialized variant's ParentName and Name.
        var result = await model.BatchExportManualAsync(rou, rou?.Variant.ParentName, rou?.Variant.Name, outputDirectory.FullName, reportFormat, progress, cancellationToken: cancellationToken);

        return await ConvertResultAsync(result, outputDirectory, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<BatchReportOutcomeDto> BatchMaketServiceAsync(string reportXml, DataSource dataSource, DirectoryInfo outputDirectory, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        ReportObjectUser? rou = null;
        if (!string.IsNullOrEmpty(reportXml))
        {
            // Same JSON parsing as BatchMaketAsync; a null or empty string gives null controls.
            rou = JsonConvert.DeserializeObject<ReportObjectUser>(reportXml);
        }

        var model = _modelProviderBatchExport.ResolveModel(dataSource, cancellationToken: cancellationToken);
        var result = await BatchCommonService(rou, rou?.Variant.ParentName, rou?.Variant.Name, model, outputDirectory, progress, cancellationToken);

        return result;
    }

    /// <summary>
    /// Mutates and returns the same result instance. Each FileInfoCorrBcorr name is cut to its last
    /// path segment, so "/data/out/rep_001.pdf" becomes "rep_001.pdf". The archive step runs only
    /// when the protocol is non-empty and the file map exists.
    /// </summary>
    private async Task<BatchExportPrimaryService> ConvertResultAsync(BatchExportPrimaryService result, DirectoryInfo outputDirectory, CancellationToken cancellationToken = default)
    {
        if (result.FileInfoCorrBcorr != null)
        {
            foreach (var fileInfo in result.FileInfoCorrBcorr)
            {
                fileInfo.FileName = Path.GetFileName(fileInfo.FileName);
            }
        }

        if (string.IsNullOrEmpty(result.Protocol) || result.ProtocolGuidFilesMap == null)
            return result;

        await AddArchiveLinkAsync(result, outputDirectory, cancellationToken).ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Zips every file listed in ProtocolGuidFilesMap into the output directory. It then registers
    /// the archive under a fresh GUID in that same map and appends a link to it at the end of the
    /// protocol. Any exception is logged and swallowed, so the export result still reaches the
    /// caller, just without the link.
    /// </summary>
    private async Task AddArchiveLinkAsync(BatchExportPrimaryService batchExportPrimary, DirectoryInfo outputDirectory, CancellationToken cancellationToken = default)
    {
        try
        {
            // This check is stricter than the one in ConvertResultAsync: an empty map or a
            // whitespace-only protocol also ends here with no archive.
            if (batchExportPrimary.ProtocolGuidFilesMap is not { Count: > 0 } ||
                string.IsNullOrWhiteSpace(batchExportPrimary.Protocol))
                return;

            if (!outputDirectory.Exists)
                return;

            // The values are copied into a list before the archive entry is added, so the archive
            // never lists itself among its inputs.
            var filePaths = batchExportPrimary.ProtocolGuidFilesMap.Values.ToList();
            // The name carries a local timestamp down to the second.
            var archiveName = $"all_files_{DateTime.Now:yyyyMMddHHmmss}.zip";
            var archivePath = Path.Combine(outputDirectory.FullName, archiveName);
            var archiveGuid = $"{Guid.NewGuid()}";

            await _archiver.CompressAsync(
                filePaths,
                archivePath,
                cancellationToken: cancellationToken
            ).ConfigureAwait(false);

            // The map and the protocol change only after compression has succeeded, so a failed
            // archive leaves both as they were.
            batchExportPrimary.ProtocolGuidFilesMap.Add(archiveGuid, archivePath);
            // The href is a client-side "#Meta.Report.OpenBatchFile" action that carries the
            // archive GUID and file name; the link text is a localized resource.
            batchExportPrimary.Protocol +=
                $"<br/><a href=\"#Meta.Report.OpenBatchFile(fileGuid='{archiveGuid}',fileName='{archiveName}')\">{LocalizableResources.BatchExportProvider_AddArchiveLinkAsync_Скачать_всё}</a><br/>";
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при создании архива с файлами выгрузки");
            // Не блокируем основной процесс, только логируем
        }
    }

    /// <summary>
    /// Treats each FileInfoCorrBcorr name as a path prefix. The name is split at the last directory
    /// separator into a directory and a mask, and the matching file on disk becomes one
    /// PrimaryServiceReportArguments entry that mixes per-file fields with document-level fields.
    /// All entries are saved in one batch, and the same list is returned for the protocol and the
    /// DTO.
    /// </summary>
    private async Task<List<PrimaryServiceReportArguments>> SaveUploadService(DataSource dataSource, BatchExportPrimaryService batchExportPrimaryService, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        var filesByCorr = batchExportPrimaryService.FileInfoCorrBcorr;
        var filesInfo = new List<PrimaryServiceReportArguments>();

        foreach (var fileInfo in filesByCorr)
        {
            var key = fileInfo.FileName;

            // A result below 3 skips the entry. That covers names with no separator (-1) and very
            // short rooted names such as "C:\a" on Windows, where the separator sits at index 2.
            var pos = key.LastIndexOf(Path.DirectorySeparatorChar);
            if (pos < 3)
                continue;

            // For "/data/out/rep_001" this gives dir "/data/out" and mask "rep_001".
            var dir = key.SubString(0, pos);
            var mask = key.SubString(pos + 1);

            // The pattern "rep_001*" also matches files like "rep_0010.pdf". The filter keeps only
            // "rep_001" itself or names that start with "rep_001.", such as "rep_001.pdf",
            // ignoring case.
            var fileList = Directory.GetFiles(dir, mask + "*")
                .Where(f => string.Equals(Path.GetFileName(f), mask, StringComparison.OrdinalIgnoreCase) ||
                            Path.GetFileName(f).StartsWith(mask + ".", StringComparison.OrdinalIgnoreCase))
                .ToArray();
            // Entries with no file on disk are dropped without notice, so the returned list can be
            // shorter than FileInfoCorrBcorr.
            if (fileList.Length == 0)
                continue;

            // Only the first matching file is attached, even if several extensions match.
            PrimaryServiceReportArguments args = new()
            {
                CorrFields = (Dictionary<string, List<object>>?)fileInfo.CorrBcorrFields,
                CorSName = fileInfo.CorrSName,
                FileTransfer = new FileTransfer(fileList[0]),
                Note = fileInfo.Note,
                DocumentCode = batchExportPrimaryService.Code,
                ObjectCode = batchExportPrimaryService.ObjCode,
                VariantLink = batchExportPrimaryService.ObjectVar,
                DocumentName = batchExportPrimaryService.ReporName,
                VariantName = fileInfo.VariantName,
                NoteDate = batchExportPrimaryService.ReportDateInfo
            };
            filesInfo.Add(args);
        }
        // Signing settings and analytic descriptions are taken once from the export result and
        // apply to the whole batch.
        var reportParams = new ReportManager.PrimaryServiceReportParams()
        {
            IsSign = batchExportPrimaryService.IsSign,
            CertSN = batchExportPrimaryService.CertSN,
            AnaliticDescs = batchExportPrimaryService.AnaliticDescList
        };
        var model = _primaryServiceProvider.ResolveModel(dataSource);

        // Every file goes into one batch item that shares a single set of parameters, and the
        // request is marked as a batch export.
        var param = new ReportManager.BatchPrimaryServiceReport()
        {
            List = new List<ReportManager.BatchPrimaryServiceReportItem>()
                {
                    new ReportManager.BatchPrimaryServiceReportItem()
                    {
                        Items = filesInfo,
                        Params = reportParams
                    }
                },
            DataSource = dataSource,
            IsBatchExport = true
        };

        // Errors from saving propagate to the caller of BatchCommonService; nothing is caught
        // here.
        await model.SaveAsync(param, progress, cancellationToken);

        return filesInfo;
    }

    private static HtmlResult ShowProtocol(List<PrimaryServiceReportArguments>? filesInfo, BatchExportPrimaryService batchExportPrimaryService, bool addError)
    {
        var style = "class='protocol-grid-table__cell protocol-grid-table__cell--head'";
        var classTr = "class='pr-g-tb__r'";
        var classTd = "class='pr-g-tb__c'";

        string? htmlInner = null;
        var htmlTableContent = new StringBuilder();
        if (filesInfo != null && filesInfo.Count > 0)
        {
            foreach (var file in filesInfo)
            {
                // Backslashes in the storage path are doubled so the path keeps its separators
                // inside the single-quoted argument of the href; the correspondent name is
                // HTML-encoded for the cell text.
                htmlTableContent
                    .AppendLine($"<tr {classTr}><td {classTd}><a href=\"#Meta.ReportSign.Open(filePath='{file.FileTransfer.FileStoragePath.Replace("\\", "\\\\")}', fileName='{file.FileTransfer.FileName}')\">{file.FileTransfer.FileName}</a></td><td {classTd}>{System.Net.WebUtility.HtmlEncode(file.CorSName)}</td></tr>");
            }

            htmlInner =
                $"<TABLE CLASS='protocol-grid-table'>\n<thead class='protocol-grid-table__head'><tr {classTr}><th {style}>Файл</th><th {style}>Корреспондент</th></tr></thead>\n<tbody class='protocol-grid-table__body'>\n{htmlTableContent}\n</tbody></TABLE>";
        }

        var addErrorMark = addError ? "@error" : "";

        // The report name is HTML-encoded, while the protocol is inserted as raw markup because it
        // already holds HTML such as the archive link.
        var htmlBody = $"<div class=\"protocol\">\n            <div class=\"protocol__container\"><div class=\"protocol-card\"><div class=\"protocol-card-body protocol-card__body\">\n<div class=\"protocol__content-block\"><br><h1>{System.Net.WebUtility.HtmlEncode(batchExportPrimaryService.ReporName)}</h1><hr>\n{batchExportPrimaryService.Protocol.Replace("<html>", "").Replace("</html>", "")}\n</div>\n<div class=\"protocol__content-block\"><br><h1><span id=\"info\">\n  <a href='#Meta.ReportSign.List()'>\n  {Allabex.Reports.DomainModels.LocalizableResources.ReportManagerModel_сохраненные_отчеты.FirstCharToUpper()}</span></h1><hr>\n  </a>\n  \n</div>\n<div class=\"protocol-card protocol-card--expanded\">\n <div class=\"protocol-card-body protocol-card__body\">\n  <div class=\"protocol__content-block\">\n   <div class=\"protocol-grid  protocol-grid--expanded\">\n    <div class=\"protocol-grid-header protocol-grid__header\">\n     <div class=\"protocol-grid-header__toggle-btn protocol-grid__toggle-btn\"></div>\n     <div class=\"protocol-grid-header__title\">\"{Allabex.Core.DomainModels.LocalizableResources.Файлы_cd}\" (Количество: <b>{filesInfo?.Count}</b>)</div>\n    </div>\n    <div class=\"protocol-grid-body protocol-grid__body\">\n {htmlInner}\n{addErrorMark}\n    </div>\n   </div>\n  </div>\n </div>\n</div>\n</body>\n</html>\n";
        // The header comes from the shared protocol maker, so the page uses the same head section
        // as other protocols.
        var result = new HtmlResult
        {
            HtmlBody = htmlBody,
            HtmlHeader = DomainHtmlProtocolMaker.GetHeader()
        };

        return result;
    }

    /// <summary>
    /// The service pipeline: export through the primary-service variant, save the found files
    /// against the model's own data source, then build the protocol. Progress goes only to the save
    /// step, not to the export.
    /// </summary>
    private async Task<BatchReportOutcomeDto> BatchCommonService(object? controls, string title, string variantName, BatchExportModel model, DirectoryInfo outputDirectory, IProgress<ProgressInfo>? progress = null, CancellationToken cancellationToken = default)
    {
        var result = await model.BatchExportManualPrimaryServiceAsync(controls, title, variantName, outputDirectory.FullName, cancellationToken: cancellationToken);
        var filesInfo = await SaveUploadService(model.DataSource, result, progress, cancellationToken);
        var protocol = ShowProtocol(filesInfo, result, false);
        var serviceReportParams = new PrimarySignParamsDto
        {
            IsSign = result.IsSign,
            CertSN = result.CertSN
        };

        // The DTO carries the signing flags, the saved file arguments and the rendered protocol
        // together, so the caller can sign and show the result from one object.
        return new BatchReportOutcomeDto
        {
            SignParams = serviceReportParams,
            FileInfo = filesInfo,
            HtmlResult = protocol
        };
    }
}
