using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Text;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects.DataHelpers
{
    /// <summary>
    /// The older static form of the HTML report: each table of the data becomes an HTML table
    /// (a header row of the column names, then one row per data row).
    /// </summary>
    public static class HtmlReportHelper
    {
        public static HtmlResult GetHtmlCode(CommandArguments arguments, DbConnection connection, DataSet data)
        {
            var html = new StringBuilder();
            foreach (DataTable table in data?.Tables ?? new DataSet().Tables)
                AppendTable(html, table);
            return new HtmlResult(html.ToString());
        }

        public static HtmlResult GetHtmlCode(DataTable table)
        {
            var html = new StringBuilder();
            if (table != null)
                AppendTable(html, table);
            return new HtmlResult(html.ToString());
        }

        private static void AppendTable(StringBuilder html, DataTable table)
        {
            html.Append("<table>");
            html.Append("<tr>");
            foreach (DataColumn column in table.Columns)
                html.Append("<th>").Append(WebUtility.HtmlEncode(column.ColumnName)).Append("</th>");
            html.Append("</tr>");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (var value in row.ItemArray.Select(v => v?.ToString() ?? string.Empty))
                    html.Append("<td>").Append(WebUtility.HtmlEncode(value)).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
        }
    }
}
