/*
 * Serves widget data produced by DesktopTreeAdapter.WiShowAsync for a widget query. LoadOutcome
 * wraps the result in an HtmlResult with a message. It drops the data when the expected tables are
 * missing, and for account-selection widgets it appends an account summary to the title.
 * LoadBPMNWidgetOutcome runs the same query, reads a link from the second table and makes a second
 * adapter call with it. It then adds the returned document-info table to the outcome under a fixed
 * name.
 */
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.Adapters.Desktop;
using Allabex.Core.Tree;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Response;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;
using Allabex.Core.DomainObjects;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;

namespace Allabex.WebNext.Core.Controllers {
    public class WidgetController : BaseController<DesktopTreeAdapter> {
        public WidgetController(
            IProxy<DesktopTreeAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor
        ) : base(adapterProxy, loggerFactory, userSessionAccessor) { }

        public async Task<ActionResult<HtmlResult>> LoadOutcome([FromBody] WidgetSqueryRequestDto requestDto, CancellationToken cancellationToken) {
            if(!ModelState.IsValid)
                return ModelStateError();

            // A missing widgetSquery is answered with 400 before any adapter call.
            if(requestDto.widgetSquery is not { } widgetSquery) {
                return BadRequest();
            }

            string msg = string.Empty;

            var arguments = CreateCommandArguments();
            var outcome = await AdapterProxy.ExecuteAsync<SchemableRelationalOutcome>(a => a.WiShowAsync(arguments, widgetSquery, cancellationToken), cancellationToken);
            var data = outcome.Data;

            // With no tables, the result carries the not-found message and no data. With fewer
            // than three tables or an empty third table, data is dropped with an empty message.
            if(data == null || data.Tables.Count == 0) {
                msg = "Вариант не найден";
                data = null;
            }
            else if(data.Tables.Count < 3 || data.Tables[2].Rows.Count == 0) {
                data = null;
            }            

            // Table 3 holds the selected accounts. With one row, the title becomes "Title (value
            // of caccount)"; with 5 rows, it becomes "Title (Отобрано счетов: 5)".
            if(data != null && widgetSquery.WidgetType == WidgetType.AccountsSelectionWithDates && data.Tables.Count > 3) {
                var count = data.Tables[3].Rows.Count;
                var title = data.Tables[0].Rows[0]["Title"];
                string countTitle;
                if(count == 1) {
                    var acc = data.Tables[3].Rows[0];
                    countTitle = $" ({acc["caccount"]})";
                }
                else
                    countTitle = $" (Отобрано счетов: {count})";
                data.Tables[0].Rows[0]["Title"] = $"{title}{countTitle}";
            }

            return new HtmlResult(msg) { Data = data };
        }

        public async Task<ActionResult<SchemableRelationalOutcome>> LoadBPMNWidgetOutcome([FromBody] WidgetSqueryRequestDto requestDto, CancellationToken cancellationToken = default) {
            if(!ModelState.IsValid)
                return ModelStateError();

            if(requestDto.widgetSquery is not { } widgetSquery) {
                return BadRequest();
            }

            var args = CreateCommandArguments();
            var outcome = await AdapterProxy.ExecuteAsync<SchemableRelationalOutcome>(a => a.WiShowAsync(args, widgetSquery, cancellationToken), cancellationToken);

            // The extra document lookup runs only when there are more than four tables and the
            // second table has at least one row.
            if(outcome?.Data != null && outcome.Data.Tables.Count > 4 && outcome.Data.Tables[1].Rows.Count > 0) {
                // If link is not an integer, TryParse leaves routerLink at 0, and that value is
                // still passed to CreateCommandArguments.
                int.TryParse(outcome.Data.Tables[1].Rows[0]["link"].ToString(), out int routerLink);

                // вытащили инфо по документу
                Allabex.Core.Data.CommandArguments arguments = CreateCommandArguments(routerLink);
                var docInfo = (await AdapterProxy.ExecuteAsync(a => a.GetBPMNInfoDocAsync(arguments, cancellationToken), cancellationToken)).Value;
                // The table is copied because a DataTable can belong to only one DataSet, so
                // adding docInfo's own table to outcome.Data would throw. The copy is added under
                // the name Table8.
                var docInfoDataSet = docInfo.Tables[0].Copy();
                docInfoDataSet.TableName = "Table8";

                outcome.Data.Tables.Add(docInfoDataSet);
            }

            return outcome;                
        }
    }
}
