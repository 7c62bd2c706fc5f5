/*
 * Uploads each file of a batch of built reports to storage through the images list provider and
 * records where each went. The items of all reports are flattened into one list and handled in
 * order. A file that fails is logged to the report's error text and the rest still go on, while
 * cancellation stops the batch. The HTML protocol lists the saved files and ends with an "@error"
 * mark.
 */
using System.Net;
using System.Text;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// Saving built reports to the document storage (the session's attachments storage): each file of the
    /// batch is handed to it, and the protocol lists the files saved, the errors at its "@error" mark.
    /// </summary>
    public class PrimaryServiceModel : BaseModel
    {
        private readonly IImagesListProvider m_imagesListProvider;

        public PrimaryServiceModel(BaseModelDeps baseModelDeps, IImagesListProvider imagesListProvider) : base(baseModelDeps)
        {
            m_imagesListProvider = imagesListProvider;
        }

        public async Task<BatchPrimaryServiceReport> SaveAsync(BatchPrimaryServiceReport report, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            // Reset on every call, so errors from an earlier save do not carry over.
            report.Error = new StringBuilder();
            var rows = new StringBuilder();
            // Reports whose Items is null add nothing. With no items the loop never runs, so the
            // percent never divides by zero.
            var items = report.List.SelectMany(item => item.Items ?? []).ToList();
            var index = 0;
            foreach (var item in items)
            {
                var file = item.FileTransfer;
                // The integer percent is taken before the increment, so with 4 items it reports 0,
                // 25, 50 and 75, never 100.
                progress?.Report(new ProgressInfo(file?.FileName) { Percent = 100 * index++ / items.Count });
                try
                {
                    file.FileStoragePath = await m_imagesListProvider.UploadFileAsync(file.FilePath, cancellationToken).ConfigureAwait(false);
                    rows.Append("<tr><td>").Append(WebUtility.HtmlEncode(file.FileName)).Append("</td><td>")
                        .Append(WebUtility.HtmlEncode(item.DocumentName ?? item.DocumentCode)).Append("</td></tr>");
                }
                catch (Exception e) when (e is not OperationCanceledException)
                {
                    report.Error.AppendLine(WebUtility.HtmlEncode($"{file?.FileName}: {e.Message}") + "<br>");
                }
            }
            // True when any report's params are PrimaryServiceReportParams with IsSign set; other
            // param types count as unsigned.
            report.IsSign = report.List.Any(item => (item.Params as PrimaryServiceReportParams)?.IsSign == true);
            report.Protocol = new HtmlResult($"<table class='protocol-grid-table'>{rows}</table>@error");
            return report;
        }
    }
}
