using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// Saves the general control rules of the document automat (budget.automat_ctrl): the document's
    /// first table holds the rules (code, name, active); every rule needs a code and a name, and codes
    /// are unique.
    /// </summary>
    public class GeneralAutomatCtrlSaveAdapter : BaseAdapter
    {
        public GeneralAutomatCtrlSaveAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Checks the rules: result 0 when they can be saved, 2 with the list of what is wrong.
        /// </summary>
        public Task<HtmlResult> ControlDocumentAsync(DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var errors = new List<string>();
            var rules = Rules(identifier).ToList();
            foreach (var rule in rules.Where(rule => string.IsNullOrWhiteSpace(Text(rule, "code")) || string.IsNullOrWhiteSpace(Text(rule, "name"))))
                errors.Add($"Правило без кода или наименования: {Text(rule, "code")} {Text(rule, "name")}".TrimEnd());
            foreach (var code in rules.GroupBy(rule => Text(rule, "code")).Where(group => !string.IsNullOrWhiteSpace(group.Key) && group.Count() > 1))
                errors.Add($"Код {code.Key} повторяется");

            return Task.FromResult(errors.Count == 0
                ? new HtmlResult("Проверка пройдена") { Result = 0 }
                : new HtmlResult("<ul>" + string.Concat(errors.Select(error => "<li>" + WebUtility.HtmlEncode(error) + "</li>")) + "</ul>") { Result = 2 });
        }

        /// <summary>
        /// The rules become exactly those of the document.
        /// </summary>
        public async Task<HtmlResult> SaveDocumentAsync(DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var rules = Rules(identifier).ToList();
            await this.ScalarAsync("budget.automat_ctrl_delete_except", cancellationToken,
                ("codes", string.Join(",", rules.Select(rule => Text(rule, "code"))))).ConfigureAwait(false);
            foreach (var rule in rules)
                await this.ScalarAsync("budget.automat_ctrl_save", cancellationToken, ("code", Text(rule, "code")), ("name", Text(rule, "name")),
                    ("active", rule.Table.Columns.Contains("active") && rule["active"] != DBNull.Value && Convert.ToBoolean(rule["active"]))).ConfigureAwait(false);
            return new HtmlResult($"Сохранено правил: {rules.Count}") { Result = 0 };
        }

        private static IEnumerable<DataRow> Rules(DocumentSaveIdentifier identifier)
        {
            return identifier.DocumentEditOutcome.Data.Tables[0].Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted);
        }

        private static string Text(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToString(row[column]) : null;
        }
    }
}
