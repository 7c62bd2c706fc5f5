using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Correspondence selections (otbor): numbered sets of lines (budget.corr_selection_lines) of
    /// synthetic accounts of the debit ("D") and credit ("C") sides and of revenue accounts of the fund
    /// managers ("R").
    /// </summary>
    public class CorrSelectionsAdapter : BaseAdapter
    {
        public CorrSelectionsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The selection as the lines of its script file: one table whose first column holds a line
        /// each ("D 20110"), in kind and value order.
        /// </summary>
        public async Task<RelationalOutcome> ExportDataAsync(int num, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome { Data = await this.SelectAsync("budget.corr_selection_export", 0, cancellationToken, ("num", num)).ConfigureAwait(false) };
        }

        /// <summary>
        /// The selection as a page: a table of its lines, with a title naming the selection.
        /// </summary>
        public async Task<HtmlResult> GetProtocol(int num, CancellationToken cancellationToken = default)
        {
            var lines = await this.SelectTableAsync("budget.corr_selection_lines_select", cancellationToken, ("num", num)).ConfigureAwait(false);
            var body = new StringBuilder();
            body.Append("<h1>Отбор № ").Append(num).Append("</h1><table><tr><th>Вид</th><th>Счет</th></tr>");
            foreach (var row in lines.Rows.Cast<DataRow>())
                body.Append("<tr><td>").Append(WebUtility.HtmlEncode(Convert.ToString(row["kind"]))).Append("</td><td>")
                    .Append(WebUtility.HtmlEncode(Convert.ToString(row["value"]))).Append("</td></tr>");
            body.Append("</table>");
            return new HtmlResult(body.ToString()) { Result = lines.Rows.Count };
        }
    }
}
