/*
 * Renders every table of a DataSet as a plain HTML table, with a header row of column names and
 * one row per data row, all text HTML-encoded; the call finishes synchronously.
 */
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Turns the tables a report procedure returns into an HTML page: one table per data table,
    /// headed by its column names, with the values HTML-encoded.
    /// </summary>
    public class HtmlReportAdapter : BaseAdapter
    {
        public HtmlReportAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Forwards to the overload without arguments, so both give the same page.
        /// </summary>
        public Task<HtmlResult> GetHtmlCodeAsync(CommandArguments arguments, DbConnection connection, DataSet data, CancellationToken cancellationToken)
        {
            return GetHtmlCodeAsync(connection, data, cancellationToken);
        }

        public Task<HtmlResult> GetHtmlCodeAsync(DbConnection connection, DataSet data, CancellationToken cancellationToken)
        {
            var html = new StringBuilder();
            // A null DataSet iterates an empty table collection, so the result is an empty string
            // rather than an exception.
            foreach (DataTable table in data?.Tables ?? new DataSet().Tables)
            {
                html.Append("<table>");
                html.Append("<tr>");
                foreach (DataColumn column in table.Columns)
                    html.Append("<th>").Append(WebUtility.HtmlEncode(column.ColumnName)).Append("</th>");
                html.Append("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    html.Append("<tr>");
                    // Values go by column position; a null becomes an empty string, and DBNull
                    // also prints as empty through ToString.
                    foreach (var value in row.ItemArray.Select(v => v?.ToString() ?? string.Empty))
                        html.Append("<td>").Append(WebUtility.HtmlEncode(value)).Append("</td>");
                    html.Append("</tr>");
                }
                html.Append("</table>");
            }

            return Task.FromResult(new HtmlResult(html.ToString()));
        }
    }
}
