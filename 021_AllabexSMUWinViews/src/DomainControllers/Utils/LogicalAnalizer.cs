using System;
using System.Data;
using System.Globalization;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Utils;

namespace Allabex.SMU.DomainControllers.Utils
{
    /// <summary>
    /// Checks the conditions the SMU macros read from the form's schema, such as
    /// "{1.objectType}!=2 and {1.objectType}!=3" or "'{1.Status}'!='Проект'": each reference {N.COLUMN}
    /// ({COLUMN} is table 1) is replaced by the value of the column of the document's table N (one-based),
    /// read in row 0 for table 1 and in the macro's current row (DataIndex) for the other tables; the text
    /// is then checked by <see cref="MacroUtils.ParseCondition"/>.
    /// </summary>
    public static class LogicalAnalizer
    {
        /// <summary>
        /// 1 when the condition holds, 0 when it does not, -1 when it can not be read (a syntax error or a
        /// reference to a table or column the document does not have).
        /// </summary>
        public static int ParseConditionEx(string condition, MacroSequence macro)
        {
            var outcome = macro.DocumentOutcomeInfo == null ? null : macro.DocumentOutcomeInfo.Outcome as IRelationalOutcome;
            var data = outcome == null ? null : outcome.Data;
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
                string value;
                if (!TryGetReferenceValue(data, macro.DataIndex, condition.Substring(start + 1, end - start - 1), out value))
                    return -1;
                text.Append(condition, i, start - i).Append(value);
                i = end + 1;
            }
            return MacroUtils.ParseCondition(text.ToString());
        }

        private static bool TryGetReferenceValue(DataSet data, int dataIndex, string reference, out string value)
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
            var rowIndex = tableNumber == 1 ? 0 : dataIndex;
            if (rowIndex >= 0 && rowIndex < table.Rows.Count && !(table.Rows[rowIndex][column] is DBNull))
                value = Convert.ToString(table.Rows[rowIndex][column], CultureInfo.InvariantCulture);
            return true;
        }
    }
}
