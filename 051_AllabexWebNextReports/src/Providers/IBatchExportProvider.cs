/*
 * Contract for batch report exports into an output directory, from either a classic report
 * (identifier plus outcome) or a maket given as a user report object or as report XML. Every
 * method takes a data source, an optional progress sink and a cancellation token.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.Multithreading;
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports.Dto;
using System.IO;
using Allabex.Reports.Core.Enums;

namespace Allabex.WebNext.Reports.Providers
{
    public interface IBatchExportProvider
    {
        /// <summary>
        /// Exports a classic report in the chosen format, Shablon by default.
        /// </summary>
        Task<BatchExportPrimaryService> BatchClassicAsync(
            ReportIdentifier reportIdentifier,
            ReportOutcome reportOutcome,
            DataSource dataSource,
            DirectoryInfo outputDirectory,
            ReportFormatEnum reportFormat = ReportFormatEnum.Shablon,
            IProgress<ProgressInfo> progress = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes no format and returns a BatchReportOutcomeDto instead of a
        /// BatchExportPrimaryService.
        /// </summary>
        Task<BatchReportOutcomeDto> BatchClassicServiceAsync(
            ReportIdentifier reportIdentifier,
            ReportOutcome reportOutcome,
            DataSource dataSource,
            DirectoryInfo outputDirectory,
            IProgress<ProgressInfo> progress = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Maket export where the report is identified by a ReportObjectUser.
        /// </summary>
        Task<BatchExportPrimaryService> BatchMaketByCodeAsync(
            ReportObjectUser rou,
            DataSource dataSource,
            DirectoryInfo outputDirectory,
            ReportFormatEnum reportFormat = ReportFormatEnum.Shablon,
            IProgress<ProgressInfo> progress = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Same as above, but the report is passed as XML text.
        /// </summary>
        Task<BatchExportPrimaryService> BatchMaketAsync(
            string reportXml,
            DataSource dataSource,
            DirectoryInfo outputDirectory,
            ReportFormatEnum reportFormat = ReportFormatEnum.Shablon,
            IProgress<ProgressInfo> progress = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// XML counterpart of BatchClassicServiceAsync: no format, DTO result.
        /// </summary>
        Task<BatchReportOutcomeDto> BatchMaketServiceAsync(
            string reportXml,
            DataSource dataSource,
            DirectoryInfo outputDirectory,
            IProgress<ProgressInfo> progress = null,
            CancellationToken cancellationToken = default);
    }
}
