using System.Collections.Generic;
using System.Net;
using System.Text;
using Allabex.Svod.Utils.Html;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// The result of the export of the signatures of one saved form, and the protocol of the results
    /// of several forms the user is shown when one of them failed.
    /// </summary>
    public class SavedFormEdsExportResult
    {
        public int SavedFormLink { get; set; }

        public EdsExportResult ExportResult { get; set; }

        /// <summary>What went wrong (empty on success).</summary>
        public string Message { get; set; }

        /// <summary>
        /// The HTML protocol of <paramref name="results"/>: a row per form with its link, its result and its message.
        /// </summary>
        public static StringBuilder CreateExportProtocol(List<SavedFormEdsExportResult> results, string customCss = null)
        {
            var html = SvodHtmlProtocol.GetHeaderPart("Протокол экспорта подписей", customCss);
            html.AppendLine("<table><tr><th>Форма</th><th>Результат</th><th>Сообщение</th></tr>");
            foreach (var result in results)
            {
                html.Append(result.ExportResult == EdsExportResult.SUCCESS ? "<tr>" : "<tr class=\"error\">");
                html.Append("<td>").Append(result.SavedFormLink).Append("</td>");
                html.Append("<td>").Append(result.ExportResult == EdsExportResult.SUCCESS ? "Успешно" : "Ошибка").Append("</td>");
                html.Append("<td>").Append(WebUtility.HtmlEncode(result.Message ?? string.Empty)).Append("</td>");
                html.AppendLine("</tr>");
            }
            html.AppendLine("</table>");
            html.Append(SvodHtmlProtocol.GetFooterPart());
            return html;
        }
    }
}
