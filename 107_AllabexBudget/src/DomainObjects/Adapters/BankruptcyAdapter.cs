using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.AdministratorD;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Bankruptcy cases of organizations (budget.bankruptcy) and the command of the job that checks
    /// their terms.
    /// </summary>
    public class BankruptcyAdapter : BaseAdapter
    {
        public BankruptcyAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The cases of the organization whose code (INN) is searched for, as a page: a table of the
        /// cases (number, stage, dates), or a line saying there are none.
        /// </summary>
        public async Task<HtmlResult> LoadBankruptcyInfoAsync(BankruptcyIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var cases = await this.SelectTableAsync("budget.bankruptcy_select", cancellationToken, ("inn", identifier.SearchCode),
                ("current_only", identifier.Mode == "current")).ConfigureAwait(false);
            if (cases.Rows.Count == 0)
                return new HtmlResult($"<p>Сведения о банкротстве по ИНН {WebUtility.HtmlEncode(identifier.SearchCode)} не найдены</p>") { Result = 0 };

            var body = new StringBuilder("<h1>").Append(WebUtility.HtmlEncode(Convert.ToString(cases.Rows[0]["name"])))
                .Append("</h1><table><tr><th>Дело</th><th>Стадия</th><th>Начало</th><th>Завершение</th></tr>");
            foreach (var row in cases.Rows.Cast<DataRow>())
                body.Append("<tr><td>").Append(WebUtility.HtmlEncode(Convert.ToString(row["case_number"]))).Append("</td><td>")
                    .Append(WebUtility.HtmlEncode(Convert.ToString(row["stage"]))).Append("</td><td>").Append(Date(row["date_begin"])).Append("</td><td>")
                    .Append(Date(row["date_end"])).Append("</td></tr>");
            body.Append("</table>");
            return new HtmlResult(body.ToString()) { Result = cases.Rows.Count };
        }

        /// <summary>
        /// Runs the command of the job in a transaction that is rolled back, on the settings'
        /// database (the adapter's when none is given): a command that cannot run throws the
        /// database's exception, and nothing it did is kept.
        /// </summary>
        public async Task CheckCommandAsync(BankruptcyJobSettings settings, CancellationToken cancellationToken = default)
        {
            var connectionSettings = settings.ConnectionSettings ?? DataSource.ConnectionSettings;
            var dbAccess = Context.DbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType);
            using var connection = await dbAccess.GetOpenConnectionAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
            using var transaction = await dbAccess.BeginTransactionAsync(connectionSettings, connection, cancellationToken).ConfigureAwait(false);
            try
            {
                await dbAccess.ExecuteNonQueryAsync(connectionSettings, connection, transaction, CommandType.Text, settings.Command, cancellationToken)
                    .ConfigureAwait(false);
            }
            finally
            {
                await dbAccess.RollbackTransactionAsync(connectionSettings, transaction, CancellationToken.None).ConfigureAwait(false);
            }
        }

        private static string Date(object value)
        {
            return value is DateTime date ? date.ToString("dd.MM.yyyy") : string.Empty;
        }
    }
}
