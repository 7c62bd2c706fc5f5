// Stands in for the renamed DevExpress web spreadsheet editor's server side (MKS.Web.ASPxSpreadsheet,
// MKS.AspNetCore.Spreadsheet, MKS.Web.Office): the documents open in editor sessions, kept in this process
// by work session id (the "dxwsid" the page sends back). There is no browser editor: the editor's own
// callbacks are not served (DocumentRequestManager handles none), and a session's page is the document as
// HTML.
using System.Collections.Concurrent;
using MKS.Spreadsheet;

namespace MKS.Web.ASPxSpreadsheet
{
    public class ASPxSpreadsheet
    {
        internal ASPxSpreadsheet(IWorkbook document, string documentId, string workSessionId)
        {
            Document = document;
            DocumentId = documentId;
            WorkSessionId = workSessionId;
        }

        public IWorkbook Document { get; }

        public string DocumentId { get; }

        public string WorkSessionId { get; }

        public void SaveCopy(string fileName) => ((Workbook)Document).SaveDocument(fileName);

        public void SaveCopy(Stream stream, MKS.Spreadsheet.DocumentFormat format) => ((Workbook)Document).SaveDocument(stream, format);
    }
}

namespace MKS.Web.Office
{
    using MKS.Web.ASPxSpreadsheet;

    /// <summary>
    /// The documents open in editor sessions.
    /// </summary>
    public static class DocumentManager
    {
        private static readonly ConcurrentDictionary<string, ASPxSpreadsheet> s_sessions = new();

        /// <summary>
        /// Opens the workbook in a new editor session under the document id.
        /// </summary>
        public static ASPxSpreadsheet OpenDocument(IWorkbook workbook, string documentId)
        {
            var spreadsheet = new ASPxSpreadsheet(workbook, documentId, Guid.NewGuid().ToString("N"));
            s_sessions[spreadsheet.WorkSessionId] = spreadsheet;
            return spreadsheet;
        }

        public static ASPxSpreadsheet FindByWorkSession(string workSessionId) =>
            workSessionId != null && s_sessions.TryGetValue(workSessionId, out var spreadsheet) ? spreadsheet : null;

        /// <summary>
        /// Closes every session of the document and disposes it.
        /// </summary>
        public static void CloseDocument(string documentId)
        {
            foreach (var session in s_sessions.Where(s => s.Value.DocumentId == documentId).ToList())
            {
                if (s_sessions.TryRemove(session.Key, out var spreadsheet))
                    spreadsheet.Document.Dispose();
            }
        }
    }
}
