/*
 * Declares the batch export operations that render reports into a given output directory. Three
 * methods return a BatchExportPrimaryService and take a report format. Their inputs are a report
 * identifier with its outcome, a ReportObjectUser, or report XML text. Two "Service" methods
 * return a BatchReportOutcomeDto and take no format. Every method takes the data source, an
 * optional progress sink and a cancellation token.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.DomainObjects.Utils.Common;
using Allabex.Core.DomainObjects.Xml;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Reports.Core;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainModels.Abstract;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Enums;
using Allabex.WebNext.Budget.Controllers.Dto;
using Allabex.WebNext.Budget.Utilities;
using Allabex.WebNext.Budget.Utils;
using Allabex.WebNext.Reports;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Allabex.WebNext.Budget.Providers
{
    public interface IBatchExportProvider
    {
        /// <summary>
        /// Exports a classic report described by its identifier and its already prepared outcome.
        /// </summary>
        Task<BatchExportPrimaryService> BatchClassicAsync(ReportIdentifier reportIdentifier, ReportOutcome reportOutcome, DataSource dataSource, DirectoryInfo outputDirectory, ReportFormatEnum reportFormat = default, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Exports a maket report looked up by its ReportObjectUser rather than by XML text.
        /// </summary>
        Task<BatchExportPrimaryService> BatchMaketByCodeAsync(ReportObjectUser rou, DataSource dataSource, DirectoryInfo outputDirectory, ReportFormatEnum reportFormat = default, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default);
        Task<BatchExportPrimaryService> BatchMaketAsync(string reportXml, DataSource dataSource, DirectoryInfo outputDirectory, ReportFormatEnum reportFormat = default, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Works like BatchClassicAsync but returns a result DTO, and its format cannot be chosen
        /// by the caller.
        /// </summary>
        Task<BatchReportOutcomeDto> BatchClassicServiceAsync(ReportIdentifier reportIdentifier, ReportOutcome reportOutcome, DataSource dataSource, DirectoryInfo outputDirectory, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default);
        Task<BatchReportOutcomeDto> BatchMaketServiceAsync(string reportXml, DataSource dataSource, DirectoryInfo outputDirectory, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default);
    }
}
