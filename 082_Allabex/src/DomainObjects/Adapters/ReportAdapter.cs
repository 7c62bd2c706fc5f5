using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Reports.DomainObjects.Report;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of the reports opened by the users: the reports and their controls (tables reports,
    /// report_controls) and the values of their settings, kept per report, variant and user in the
    /// table report_settings (schema: 051_AllabexWebNextReports/sql).
    /// </summary>
    public class ReportAdapter : BaseAdapter
    {
        public ReportAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The report of the identifier's object for its user (table reports): its controls
        /// (report_controls) with the values the user saved (report_settings), else their defaults; a
        /// system control BEGIN_DATE, END_DATE or CURRENT_DATE left without a value takes the date of the
        /// business period. An unknown report gives an outcome with the error.
        /// </summary>
        public async Task<ReportOutcome> LoadOutcomeAsync(ReportIdentifier identifier, CancellationToken cancellationToken)
        {
            var outcome = new ReportOutcome();
            var code = Param("code", identifier.ObjectCode ?? string.Empty);
            var title = await DbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
                "select title from reports where obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName), cancellationToken, code).ConfigureAwait(false);
            if (title == null || title is System.DBNull)
            {
                outcome.Error = "Отчет " + identifier.ObjectCode + " не найден";
                return outcome;
            }

            outcome.Title = title.ToString();
            outcome.ReportControls.Code = identifier.ObjectCode;
            outcome.ReportControls.Title = outcome.Title;

            code = Param("code", identifier.ObjectCode);
            var user = Param("user_id", identifier.UserID);
            var controls = await ExecuteDataTableAsync(CommandType.Text,
                "select c.control_code, c.kind, c.source, coalesce(s.value, c.default_value) as value from report_controls c " +
                "left join report_settings s on s.obj_code = c.obj_code and s.control_code = c.control_code and s.variant = '' and s.user_id = " + DbAccess.GetParameterPlaceholder(user.ParameterName) +
                " where c.obj_code = " + DbAccess.GetParameterPlaceholder(code.ParameterName) + " order by c.orders, c.control_code",
                1, cancellationToken, user, code).ConfigureAwait(false);
            foreach (DataRow row in controls.Rows)
            {
                var control = new ReportControl { Code = row["control_code"].ToString(), Source = row["source"] as string, Value = row["value"] as string };
                if (row["kind"].ToString() == "system")
                {
                    control.Value ??= GetPeriodDate(identifier.BusinessPeriod, control.Code);
                    outcome.ReportControls.ListSystemControls.Add(control);
                }
                else
                {
                    outcome.ReportControls.ListCommonControls.Add(control);
                }
            }
            return outcome;
        }

        private static string GetPeriodDate(BusinessPeriodOutcome period, string code)
        {
            var date = period == null ? (System.DateTime?)null : code switch
            {
                "BEGIN_DATE" => period.BeginDate,
                "END_DATE" => period.EndDate,
                "CURRENT_DATE" => period.CurrentDate,
                _ => null
            };
            return date?.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Saves the values of the changed controls (common and system) of the report for the user,
        /// under the report's code and active variant, replacing the values saved before.
        /// </summary>
        public async Task<SaveResult> SaveChangesAsync(ReportOutcome outcome, string userId, CancellationToken cancellationToken)
        {
            var controls = outcome.ReportControls;
            if (string.IsNullOrEmpty(controls?.Code))
                return new SaveResult(true, "Не указан код отчета");

            var changed = controls.ListCommonControls.Concat(controls.ListSystemControls).Where(control => control.IsChanged).ToList();
            var dbAccess = DbAccess;
            var names = new[] { "code", "variant", "user_id", "control", "value" }.Select(name => dbAccess.GetParameterPlaceholder(Param(name, null).ParameterName));
            var text = "insert into report_settings (obj_code, variant, user_id, control_code, value) values (" + string.Join(", ", names) +
                       ") on conflict (obj_code, variant, user_id, control_code) do update set value = excluded.value";
            using (var connection = await dbAccess.GetOpenConnectionAsync(DataSource.ConnectionSettings, cancellationToken).ConfigureAwait(false))
            using (var transaction = await dbAccess.BeginTransactionAsync(DataSource.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false))
            {
                foreach (var control in changed)
                {
                    await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, transaction, CommandType.Text, text, cancellationToken,
                        Param("code", controls.Code), Param("variant", controls.ActiveVariant ?? string.Empty), Param("user_id", int.Parse(userId)),
                        Param("control", control.Code), Param("value", (object)control.Value ?? System.DBNull.Value)).ConfigureAwait(false);
                    control.IsChanged = false;
                }
                await dbAccess.CommitTransactionAsync(DataSource.ConnectionSettings, transaction, cancellationToken).ConfigureAwait(false);
            }
            return new SaveResult(false, changed.Count.ToString());
        }
    }
}
