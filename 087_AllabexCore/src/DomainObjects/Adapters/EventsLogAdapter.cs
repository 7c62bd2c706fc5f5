using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The events log: the events of a document, the protocol of an event or of a group event, the card
    /// of a service event and the report of the exchange events of a period (dbo.events_log_*), each a
    /// page with a table of the events.
    /// </summary>
    public class EventsLogAdapter : BaseAdapter
    {
        public EventsLogAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The events of the document <paramref name="link"/> of the object, of the event object and
        /// property when given.
        /// </summary>
        public Task<HtmlResult> DetailDocumentEventsAsync(CommandArguments arguments, string objCode, string link, string eventsObject, string eventsProp,
            CancellationToken cancellationToken = default)
        {
            return ReportAsync(arguments, "dbo.events_log_document", cancellationToken,
                ("cObjCode", objCode), ("cLink", link), ("cEventsObject", eventsObject), ("cEventsProp", eventsProp));
        }

        /// <summary>
        /// The protocols of the events: each item of <paramref name="linkList"/> is the event's link, or
        /// the group event's link and the link, for the events of that group.
        /// </summary>
        public async Task<HtmlResult> DetailEventsAsync(CommandArguments arguments, string objCode, List<string[]> linkList, CancellationToken cancellationToken = default)
        {
            var result = new HtmlResult { HtmlBody = string.Empty };
            foreach (var links in linkList)
            {
                var page = await ReportAsync(arguments, "dbo.events_log_detail", cancellationToken,
                    ("cObjCode", objCode), ("cLink", links[links.Length - 1]), ("cValue", links.Length > 1 ? links[0] : null)).ConfigureAwait(false);
                result.HtmlBody += page.HtmlBody;
            }
            return result;
        }

        /// <summary>
        /// The card of the service event <paramref name="link"/>.
        /// </summary>
        public Task<HtmlResult> DetailServiceEventProtocolAsync(CommandArguments arguments, string link, CancellationToken cancellationToken = default)
        {
            return ReportAsync(arguments, "dbo.events_log_service_protocol", cancellationToken, ("cLink", link));
        }

        /// <summary>
        /// The exchange events of the period: of the document or the object as the search type says,
        /// with the keyword when given.
        /// </summary>
        public Task<HtmlResult> DetailEventsEodAsync(CommandArguments arguments, string searchType, string link, string objCode, DateTime? beginDate, DateTime? endDate,
            string keyword, CancellationToken cancellationToken = default)
        {
            return ReportAsync(arguments, "dbo.events_log_eod", cancellationToken, ("cSearchType", searchType), ("cLink", link), ("cObjCode", objCode),
                ("dBegin", beginDate), ("dEnd", endDate), ("cKeyword", string.IsNullOrEmpty(keyword) ? null : keyword));
        }

        /// <summary>
        /// Runs the procedure and gives its rows as a table of the page, its columns as the heading.
        /// </summary>
        private async Task<HtmlResult> ReportAsync(CommandArguments arguments, string procedure, CancellationToken cancellationToken, params (string Name, object Value)[] values)
        {
            var dbAccess = GetDbAccess(arguments);
            var parameters = new List<DbParameter>();
            foreach (var value in values)
                parameters.Add(dbAccess.CreateParameter(value.Name, value.Value));
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, cancellationToken,
                parameters.ToArray()).ConfigureAwait(false);

            var html = new StringBuilder("<table><tr>");
            foreach (DataColumn column in table.Columns)
                html.Append("<th>").Append(WebUtility.HtmlEncode(column.ColumnName)).Append("</th>");
            html.Append("</tr>");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (DataColumn column in table.Columns)
                    html.Append("<td>").Append(WebUtility.HtmlEncode(row[column] is DateTime date ? date.ToString("dd.MM.yyyy HH:mm:ss") : row[column].ToString())).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
            return new HtmlResult(html.ToString(), table.Rows.Count);
        }
    }
}
