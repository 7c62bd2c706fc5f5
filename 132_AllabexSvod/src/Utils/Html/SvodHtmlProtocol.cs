using System.Data;
using System.Net;
using System.Text;

namespace Allabex.Svod.Utils.Html
{
    /// <summary>
    /// The HTML protocols the screens and tasks show the user: a page with a caption and a table of
    /// the protocol's rows (the columns and their headers as the schema names them), or a body of
    /// ready HTML.
    /// </summary>
    public static class SvodHtmlProtocol
    {
        /// <summary>The start of the page: its styles (with the user's own, when set) and the caption.</summary>
        public static StringBuilder GetHeaderPart(string caption, string customCss = null)
        {
            var html = new StringBuilder();
            html.AppendLine("<html><head><meta charset=\"utf-8\"/>");
            html.AppendLine("<style>table { border-collapse: collapse; } th, td { border: 1px solid #999; padding: 2px 6px; } .error { color: red; }</style>");
            if (!string.IsNullOrEmpty(customCss))
                html.AppendLine("<style>" + customCss + "</style>");
            html.AppendLine("</head><body>");
            html.AppendLine("<h3>" + WebUtility.HtmlEncode(caption) + "</h3>");
            return html;
        }

        /// <summary>The end of the page.</summary>
        public static StringBuilder GetFooterPart()
        {
            return new StringBuilder("</body></html>");
        }

        /// <summary>
        /// A page with <paramref name="caption"/> and a table of the rows of <paramref name="data"/>:
        /// the columns of <paramref name="schema"/> (column name, header) in its order.
        /// </summary>
        public static StringBuilder GetHtmlProtocol(DataTable data, Dictionary<string, string> schema, string caption, string customCss = null)
        {
            var html = GetHeaderPart(caption, customCss);
            html.AppendLine("<table><tr>");
            foreach (var column in schema)
                html.Append("<th>").Append(WebUtility.HtmlEncode(column.Value)).Append("</th>");
            html.AppendLine("</tr>");
            if (data != null)
            {
                foreach (DataRow row in data.Rows)
                {
                    html.Append("<tr>");
                    foreach (var column in schema)
                        html.Append("<td>").Append(WebUtility.HtmlEncode(data.Columns.Contains(column.Key) ? Convert.ToString(row[column.Key]) : string.Empty)).Append("</td>");
                    html.AppendLine("</tr>");
                }
            }
            html.AppendLine("</table>");
            html.Append(GetFooterPart());
            return html;
        }

        /// <summary>
        /// Only the table of the rows of <paramref name="data"/> (no page around it), to put into a protocol:
        /// the columns of <paramref name="schema"/> (column name, header) in its order; the values are HTML already
        /// (the callers break them into lines with &lt;br&gt;).
        /// </summary>
        public static StringBuilder GetOnlyTableProtocol(DataTable data, Dictionary<string, string> schema)
        {
            var html = new StringBuilder();
            html.AppendLine("<table><tr>");
            foreach (var column in schema)
                html.Append("<th>").Append(WebUtility.HtmlEncode(column.Value)).Append("</th>");
            html.AppendLine("</tr>");
            if (data != null)
            {
                foreach (DataRow row in data.Rows)
                {
                    html.Append("<tr>");
                    foreach (var column in schema)
                        html.Append("<td>").Append(data.Columns.Contains(column.Key) ? Convert.ToString(row[column.Key]) : string.Empty).Append("</td>");
                    html.AppendLine("</tr>");
                }
            }
            html.AppendLine("</table>");
            return html;
        }

        /// <summary>A page with <paramref name="caption"/> and the ready HTML <paramref name="body"/>.</summary>
        public static StringBuilder GetHtmlProtocol(StringBuilder body, string caption)
        {
            var html = GetHeaderPart(caption);
            html.Append(body);
            html.Append(GetFooterPart());
            return html;
        }

        /// <summary>A page with <paramref name="caption"/> and the ready HTML <paramref name="body"/>.</summary>
        public static StringBuilder GetHtmlProtocol(string body, string caption)
        {
            return GetHtmlProtocol(new StringBuilder(body), caption);
        }
    }
}
