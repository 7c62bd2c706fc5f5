/*
 * Turns a batch report into signing requests. GetDocumentsForSign checks the batch, and the item
 * constructor copies each item's certificate serial and file links. Null input produces empty
 * defaults instead of nulls.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Документ для подписи
    /// </summary>
    public class DocumentsForSignDto
    {
        /// <summary>
        /// Код объекта
        /// </summary>
        public string ObjectCode => "DOC_REPORT_EDS";

        /// <summary>
        /// Сертификат
        /// </summary>
        public string CertSN { get; set; } = "";

        /// <summary>
        /// Ссылки
        /// </summary>
        public List<string> Links { get; set; } = new List<string>();

        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentsForSignDto() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentsForSignDto(BatchPrimaryServiceReportItem batchPrimaryServiceReportItem)
        {
            // A null Params or a null CertSN gives an empty string, so CertSN is never null after
            // construction.
            CertSN = batchPrimaryServiceReportItem.Params?.CertSN ?? "";
            // Each item adds one link, in order. An item with no FileTransfer adds a null entry
            // instead of being skipped.
            Links = batchPrimaryServiceReportItem.Items?.Select(args => args.FileTransfer?.Link).ToList() ?? new List<string>();
        }

        /// <summary>
        /// Список документов для подписи
        /// </summary>
        public static List<DocumentsForSignDto> GetDocumentsForSign(BatchPrimaryServiceReport batchPrimaryServiceReport)
        {
            List<DocumentsForSignDto> result = new();

            // A null batch fails this check, and so does IsSign being null or false, or List being
            // null or empty.
            if (batchPrimaryServiceReport?.IsSign == true && batchPrimaryServiceReport.List?.Count > 0)
            {
                result.AddRange(batchPrimaryServiceReport.List.Select(item => new DocumentsForSignDto(item)));
            }

            // Callers always get a list. It is empty when signing is off or there are no items.
            return result;
        }
    }
}
