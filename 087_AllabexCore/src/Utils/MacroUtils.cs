using System.Data;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Helpers of the document macros for the tables and rows of documents.
    /// </summary>
    public static class MacroUtils
    {
        /// <summary>
        /// Copies into the target row the values of the source row's columns that the target's table
        /// also has (by name); the target's other columns keep their values.
        /// </summary>
        public static void CopyRow(DataRow source, DataRow target)
        {
            foreach (DataColumn column in source.Table.Columns)
            {
                if (target.Table.Columns.Contains(column.ColumnName))
                    target[column.ColumnName] = source[column];
            }
        }
        /// <summary>
        /// The zero-based index of the table given by its one-based number in the document ("1", "2", ...).
        /// </summary>
        public static int GetTableIndex(string dsNum)
        {
            return int.Parse(dsNum.Trim()) - 1;
        }

        /// <summary>
        /// The index of the table of the data given by its one-based number ("1", "2", ...) or by its name.
        /// </summary>
        public static int GetTableIndex(string tableCode, System.Data.DataSet data)
        {
            int number;
            return int.TryParse(tableCode.Trim(), out number) ? number - 1 : data.Tables.IndexOf(tableCode.Trim());
        }

        /// <summary>
        /// Copies into the target row the values of the source row's columns: destFields[i] gets the
        /// value of srcFields[i].
        /// </summary>
        public static void KSCopyData(DataRow source, DataRow target, string[] destFields, string[] srcFields)
        {
            for (int i = 0; i < destFields.Length; i++)
                target[destFields[i].Trim()] = source[srcFields[i].Trim()];
        }

        /// <summary>
        /// Sets the value of the row's column (null as DBNull); a value equal to the current one is not
        /// written again, so the row stays unchanged.
        /// </summary>
        public static void SetCellValue(this DataRow row, string columnName, object value)
        {
            if (value == null)
                value = System.DBNull.Value;
            if (!Equals(row[columnName], value))
                row[columnName] = value;
        }

        /// <summary>
        /// The value of the field "N.COLUMN" (N: the one-based order of the table in the document's data) in
        /// the row of that table as a number; 0 when the table, the row or a value is missing or not a number.
        /// </summary>
        public static int GetIntValue(DataSet data, int rowIndex, string field)
        {
            var parts = field.Split('.');
            int tableIndex;
            if (parts.Length != 2 || !int.TryParse(parts[0], out tableIndex) || tableIndex < 1 || tableIndex > data.Tables.Count)
                return 0;
            var table = data.Tables[tableIndex - 1];
            if (rowIndex < 0 || rowIndex >= table.Rows.Count || !table.Columns.Contains(parts[1]))
                return 0;
            int result;
            return int.TryParse(System.Convert.ToString(table.Rows[rowIndex][parts[1]], System.Globalization.CultureInfo.InvariantCulture), out result) ? result : 0;
        }

        /// <summary>
        /// The value of the field ("COLUMN" of the outcome's first table, or "N.COLUMN") in the row as a
        /// date; DateTime.MinValue when the table, the row or a value is missing or not a date.
        /// </summary>
        public static System.DateTime GetDateValue(Allabex.Core.Data.RelationalOutcome outcome, int rowIndex, string field)
        {
            var value = GetValue(outcome, rowIndex, field);
            return value is System.DateTime date ? date
                : System.DateTime.TryParse(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date) ? date : System.DateTime.MinValue;
        }

        /// <summary>
        /// The value of the field ("COLUMN" of the outcome's first table, or "N.COLUMN") in the row as
        /// text; null when the table, the row or a value is missing.
        /// </summary>
        public static string GetStringValue(Allabex.Core.Data.RelationalOutcome outcome, int rowIndex, string field)
        {
            var value = GetValue(outcome, rowIndex, field);
            return value == null ? null : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value of the field of the document's data ("COLUMN" of the first table, or "N.COLUMN" with N
        /// the one-based order of the table) in the row as text; null when the table, the row or a value is
        /// missing.
        /// </summary>
        public static string GetStringValue(this DataSet data, int rowIndex, string field)
        {
            DataTable table;
            string column;
            if (!FindField(data, rowIndex, field, out table, out column) || table.Rows[rowIndex][column] is System.DBNull)
                return null;
            return System.Convert.ToString(table.Rows[rowIndex][column], System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value of the row's column as text; null when the value is DBNull.
        /// </summary>
        public static string GetStringValue(DataRow row, string column)
        {
            var value = row[column];
            return value is System.DBNull ? null : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the value of the field of the document's data ("COLUMN" of the first table, or "N.COLUMN")
        /// in the row; nothing is written when the table, the row or the column is missing.
        /// </summary>
        public static void SetCellValue(DataSet data, string field, int rowIndex, object value)
        {
            DataTable table;
            string column;
            if (FindField(data, rowIndex, field, out table, out column))
                table.Rows[rowIndex].SetCellValue(column, value);
        }

        private static bool FindField(DataSet data, int rowIndex, string field, out DataTable table, out string column)
        {
            table = null;
            column = null;
            if (data == null || string.IsNullOrEmpty(field))
                return false;
            var parts = field.Split('.');
            int tableOrder = 1;
            if (parts.Length > 2 || (parts.Length == 2 && !int.TryParse(parts[0], out tableOrder)) || tableOrder < 1 || tableOrder > data.Tables.Count)
                return false;
            table = data.Tables[tableOrder - 1];
            column = parts[parts.Length - 1];
            return rowIndex >= 0 && rowIndex < table.Rows.Count && table.Columns.Contains(column);
        }

        /// <summary>
        /// A record chosen in a dictionary as its values by column name; an empty record for a null row.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, object> BuildDictionaryRecordResult(DataRow row)
        {
            var result = new System.Collections.Generic.Dictionary<string, object>();
            if (row == null)
                return result;
            foreach (DataColumn column in row.Table.Columns)
                result[column.ColumnName] = row[column];
            return result;
        }

        /// <summary>
        /// The value of the field of the document's data ("COLUMN" of the first table, or "N.COLUMN") in
        /// the row as it is stored; DBNull when the table, the row or the column is missing.
        /// </summary>
        public static object GetValue(DataSet data, int rowIndex, string field)
        {
            DataTable table;
            string column;
            return FindField(data, rowIndex, field, out table, out column) ? table.Rows[rowIndex][column] : System.DBNull.Value;
        }

        /// <summary>
        /// The condition as a row filter of a table (DataTable.Select): each field "N.COLUMN" of the data in
        /// it (as the macros write it, e.g. "link_up=2.link") and each "{COLUMN}" or "{N.COLUMN}" is replaced
        /// by the value of the field in the row of the data (as invariant text; a braced field with no value
        /// gives an empty text, an unbraced one that is no field of the data stays as written).
        /// </summary>
        public static string GetFilterStringFromCondition(string condition, DataSet data, int rowIndex)
        {
            return System.Text.RegularExpressions.Regex.Replace(condition ?? string.Empty, @"\{(?<f>[^{}]+)\}|\b(?<n>\d+\.[^\W\d]\w*)", match =>
                match.Groups["n"].Success
                    ? (FindField(data, rowIndex, match.Value, out _, out _) ? GetStringValue(data, rowIndex, match.Value) ?? string.Empty : match.Value)
                    : GetStringValue(data, rowIndex, match.Groups["f"].Value.Trim()) ?? string.Empty);
        }

        private static object GetValue(Allabex.Core.Data.RelationalOutcome outcome, int rowIndex, string field)
        {
            var data = outcome?.Data;
            var parts = field.Split('.');
            int tableIndex = 0;
            if (data == null || (parts.Length == 2 && !int.TryParse(parts[0], out tableIndex)) || tableIndex < 0 || tableIndex >= data.Tables.Count)
                return null;
            var column = parts[parts.Length - 1];
            var table = data.Tables[tableIndex];
            if (rowIndex < 0 || rowIndex >= table.Rows.Count || !table.Columns.Contains(column) || table.Rows[rowIndex][column] is System.DBNull)
                return null;
            return table.Rows[rowIndex][column];
        }

        /// <summary>
        /// The object's parameters of a macro: the names (separated by commas) paired in order with the
        /// values of the adapter's argument, as invariant text; a name with no value gets null. No names
        /// give an empty dictionary.
        /// </summary>
        public static Allabex.Core.Collections.SerializableStringDictionary GetObjectParameters(string names, Allabex.Core.DomainObjects.KSAdapterClass values)
        {
            var parameters = new Allabex.Core.Collections.SerializableStringDictionary();
            if (string.IsNullOrEmpty(names))
                return parameters;
            var nameList = names.Split(',');
            for (int i = 0; i < nameList.Length; i++)
            {
                object value = values != null && i < values.Values.Length ? values.Values[i] : null;
                parameters[nameList[i].Trim()] = value == null || value is System.DBNull ? null : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return parameters;
        }

        /// <summary>
        /// The macro argument as text: null and DBNull give an empty string; the text is trimmed
        /// unless <paramref name="trim"/> is false.
        /// </summary>
        public static string KSSmartCast(this object value, bool trim = true)
        {
            if (value == null || value is System.DBNull)
                return string.Empty;
            var text = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return trim ? text.Trim() : text;
        }

        /// <summary>
        /// Evaluates a macro condition whose field values are already in place, e.g.
        /// "5 > 0", "1!=2 and 1!=3", "'Проект'!='Проект'": comparisons (=, ==, !=, &lt;&gt;, &gt;, &lt;,
        /// &gt;=, &lt;=) of numbers (compared as numbers) or 'quoted' / bare text (compared exactly),
        /// joined by "and" / "or" ("and" first) and grouped by parentheses; a lone operand holds when
        /// it is a non-zero number. 1: the condition holds, 0: it does not, -1: it cannot be parsed.
        /// </summary>
        /// <summary>
        /// The declaration of the functions a macro text names: the text itself when it is a whole declaration
        /// (&lt;Functions&gt;...&lt;/Functions&gt;), else the text's elements put into one.
        /// </summary>
        public static string PrepareMacroDeclaration(string macro)
        {
            var text = (macro ?? string.Empty).Trim();
            return text.StartsWith("<Functions", System.StringComparison.OrdinalIgnoreCase) || text.StartsWith("<?xml", System.StringComparison.OrdinalIgnoreCase)
                ? text
                : "<Functions>" + text + "</Functions>";
        }

        public static int ParseCondition(this string condition)
        {
            var tokens = TokenizeCondition(condition ?? string.Empty);
            if (tokens == null || tokens.Count == 0)
                return -1;
            int position = 0;
            bool? result = ParseOr(tokens, ref position);
            if (result == null || position != tokens.Count)
                return -1;
            return result.Value ? 1 : 0;
        }

        private static readonly string[] s_conditionOperators = { "!=", "<>", ">=", "<=", "==", "=", ">", "<" };

        // Tokens: "(", ")", an operator, "and", "or", or an operand (a quoted operand keeps its
        // leading quote so it is never taken for a keyword or a number).
        private static System.Collections.Generic.List<string> TokenizeCondition(string condition)
        {
            var tokens = new System.Collections.Generic.List<string>();
            int i = 0;
            while (i < condition.Length)
            {
                char c = condition[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (c == '(' || c == ')')
                {
                    tokens.Add(c.ToString());
                    i++;
                    continue;
                }
                string op = System.Array.Find(s_conditionOperators, o => string.CompareOrdinal(condition, i, o, 0, o.Length) == 0);
                if (op != null)
                {
                    tokens.Add(op);
                    i += op.Length;
                    continue;
                }
                if (c == '\'')
                {
                    var text = new System.Text.StringBuilder("'");
                    i++;
                    while (true)
                    {
                        if (i >= condition.Length)
                            return null;
                        if (condition[i] == '\'')
                        {
                            // '' inside quotes is one quote.
                            if (i + 1 < condition.Length && condition[i + 1] == '\'')
                            {
                                text.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        text.Append(condition[i++]);
                    }
                    tokens.Add(text.ToString());
                    continue;
                }
                int start = i;
                while (i < condition.Length && !char.IsWhiteSpace(condition[i]) && "()'!<>=".IndexOf(condition[i]) < 0)
                    i++;
                if (i == start)
                    return null;
                var word = condition.Substring(start, i - start);
                tokens.Add(string.Equals(word, "and", System.StringComparison.OrdinalIgnoreCase) ? "and"
                    : string.Equals(word, "or", System.StringComparison.OrdinalIgnoreCase) ? "or" : word);
            }
            return tokens;
        }

        private static bool? ParseOr(System.Collections.Generic.List<string> tokens, ref int position)
        {
            bool? result = ParseAnd(tokens, ref position);
            while (result != null && position < tokens.Count && tokens[position] == "or")
            {
                position++;
                bool? right = ParseAnd(tokens, ref position);
                result = right == null ? null : result.Value | right.Value;
            }
            return result;
        }

        private static bool? ParseAnd(System.Collections.Generic.List<string> tokens, ref int position)
        {
            bool? result = ParseComparison(tokens, ref position);
            while (result != null && position < tokens.Count && tokens[position] == "and")
            {
                position++;
                bool? right = ParseComparison(tokens, ref position);
                result = right == null ? null : result.Value & right.Value;
            }
            return result;
        }

        private static bool? ParseComparison(System.Collections.Generic.List<string> tokens, ref int position)
        {
            if (position >= tokens.Count)
                return null;
            if (tokens[position] == "(")
            {
                position++;
                bool? inner = ParseOr(tokens, ref position);
                if (inner == null || position >= tokens.Count || tokens[position] != ")")
                    return null;
                position++;
                return inner;
            }
            string left = tokens[position];
            if (!IsConditionOperand(left))
                return null;
            position++;
            if (position >= tokens.Count || System.Array.IndexOf(s_conditionOperators, tokens[position]) < 0)
            {
                decimal number;
                return TryParseConditionNumber(left, out number) && number != 0;
            }
            string op = tokens[position++];
            if (position >= tokens.Count || !IsConditionOperand(tokens[position]))
                return null;
            string right = tokens[position++];
            decimal leftNumber, rightNumber;
            int compared = TryParseConditionNumber(left, out leftNumber) && TryParseConditionNumber(right, out rightNumber)
                ? leftNumber.CompareTo(rightNumber)
                : string.CompareOrdinal(left.TrimStart('\''), right.TrimStart('\''));
            switch (op)
            {
                case "=":
                case "==":
                    return compared == 0;
                case "!=":
                case "<>":
                    return compared != 0;
                case ">":
                    return compared > 0;
                case "<":
                    return compared < 0;
                case ">=":
                    return compared >= 0;
                default:
                    return compared <= 0;
            }
        }

        private static bool IsConditionOperand(string token)
        {
            return token != "(" && token != ")" && token != "and" && token != "or" && System.Array.IndexOf(s_conditionOperators, token) < 0;
        }

        private static bool TryParseConditionNumber(string token, out decimal number)
        {
            number = 0;
            return !token.StartsWith("'") && decimal.TryParse(token.Replace(',', '.'), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out number);
        }
    }
}
