// Stands in for MKS.AspNetCore.Spreadsheet (the renamed DevExpress ASP.NET Core spreadsheet request
// processing): finds the editor session a page names and answers with its document.
using MKS.Spreadsheet;
using MKS.Web.ASPxSpreadsheet;
using MKS.Web.Office;
using MKS.XtraSpreadsheet.Export;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace MKS.AspNetCore.Spreadsheet;

public class SpreadsheetClientState
{
    public string SpreadsheetWorkSessionId { get; set; }
}

public static class SpreadsheetRequestProcessor
{
    /// <summary>
    /// The session of the state's work session id; null when none is open under it.
    /// </summary>
    public static ASPxSpreadsheet GetSpreadsheetFromState(SpreadsheetClientState state) => DocumentManager.FindByWorkSession(state?.SpreadsheetWorkSessionId);

    /// <summary>
    /// The active sheet of the session the request names ("dxwsid" in its query or form) as HTML; 404 when
    /// no such session is open.
    /// </summary>
    public static IActionResult GetResponse(HttpContext context)
    {
        var request = context.Request;
        string id = request.Query["dxwsid"];
        if (string.IsNullOrEmpty(id) && request.HasFormContentType)
            id = request.Form["dxwsid"];
        var spreadsheet = DocumentManager.FindByWorkSession(id);
        if (spreadsheet == null)
            return new NotFoundResult();
        using var stream = new MemoryStream();
        spreadsheet.Document.ExportToHtml(stream, new HtmlDocumentExporterOptions { SheetIndex = spreadsheet.Document.Worksheets.ActiveWorksheet.Index });
        return new FileContentResult(stream.ToArray(), "text/html");
    }
}
