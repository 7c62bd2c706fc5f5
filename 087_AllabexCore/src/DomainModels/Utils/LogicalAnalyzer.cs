using System;
using System.Data;
using System.Globalization;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.Utils;

namespace Allabex.Core.DomainModels.Utils
{
    /// <summary>
    /// Checks the conditions of the forms and toolbars, such as "{1.objectType}!=2 and {1.objectType}!=3"
    /// or "'{Status}'!='Проект'": each reference {N.COLUMN} ({COLUMN} is table 1) is replaced by the value
    /// of the column in the first row of table N (one-based) of the model's document; the text is then
    /// checked by <see cref="MacroUtils.ParseCondition"/>.
    /// </summary>
    public class LogicalAnalyzer : Allabex.Core.DomainModels.ExpressionParser.Interfaces.IStringExpressionParser
    {
        /// <summary>
        /// 1 when the condition holds, 0 when it does not, -1 when it can not be read (a syntax error or a
        /// reference to a table or column the model's document does not have).
        /// </summary>
        public int ParseConditionEx(string condition, DocumentModel model)
        {
            var data = (model?.Outcome as IRelationalOutcome)?.Data;
            return Parse(condition, reference => TryGetReferenceValue(data, reference, out var value) ? value : null);
        }

        /// <summary>
        /// The condition checked for a row of a document's table: {COLUMN} is the row's column, {N.COLUMN} as in
        /// <see cref="ParseConditionEx"/>; -1 also for a column the row's table does not have.
        /// </summary>
        public int ParseCondition(string condition, DataRow row)
        {
            return Parse(condition, reference => reference.IndexOf('.') < 0
                ? row != null && row.Table.Columns.Contains(reference.Trim())
                    ? (row[reference.Trim()] is DBNull ? string.Empty : Convert.ToString(row[reference.Trim()], CultureInfo.InvariantCulture))
                    : null
                : TryGetReferenceValue(row?.Table.DataSet, reference, out var value) ? value : null);
        }

        // Puts in the value of each reference (null: it cannot be read, so neither can the condition), then checks the text.
        private static int Parse(string condition, Func<string, string> valueOf)
        {
            var text = new StringBuilder();
            var i = 0;
            while (i < condition.Length)
            {
                var start = condition.IndexOf('{', i);
                var end = start < 0 ? -1 : condition.IndexOf('}', start + 1);
                if (end < 0)
                {
                    text.Append(condition, i, condition.Length - i);
                    break;
                }
                var value = valueOf(condition.Substring(start + 1, end - start - 1));
                if (value == null)
                    return -1;
                text.Append(condition, i, start - i).Append(value);
                i = end + 1;
            }
            return text.ToString().ParseCondition();
        }

        private static bool TryGetReferenceValue(DataSet data, string reference, out string value)
        {
            value = string.Empty;
            var parts = reference.Split('.');
            int tableNumber = 1;
            if (parts.Length > 2 || (parts.Length == 2 && !int.TryParse(parts[0].Trim(), out tableNumber)))
                return false;
            var column = parts[parts.Length - 1].Trim();
            if (data == null || tableNumber < 1 || tableNumber > data.Tables.Count || !data.Tables[tableNumber - 1].Columns.Contains(column))
                return false;
            var table = data.Tables[tableNumber - 1];
            if (table.Rows.Count > 0 && !(table.Rows[0][column] is DBNull))
                value = Convert.ToString(table.Rows[0][column], CultureInfo.InvariantCulture);
            return true;
        }
    }
}
