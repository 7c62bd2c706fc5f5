using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.AutoCalculation
{
    /// <summary>
    /// A column of a document's table calculated by a formula over other fields of the document:
    /// column(N.FIELD), gridrow(N.FIELD) and gridrowh(N.FIELD) give the field of the same row (of the first
    /// row of table N when it has fewer rows), gridallrow(N.FIELD) the sum of the field over table N
    /// (N: the one-based order of the table; without "N." the calculated table). The column is recalculated
    /// whenever another column of the document changes.
    /// </summary>
    public abstract class AutoCalculation2
    {
        private static readonly Regex s_tokens = new Regex(
            @"(column|gridrowh|gridrow|gridallrow)\(\s*'?(?:(\d+)\.)?(\w+)'?\s*\)", RegexOptions.IgnoreCase);

        private readonly DocumentEditOutcomeInfo m_outcomeInfo;
        private readonly string m_tableName;
        private readonly string m_columnName;
        private readonly string m_expression;
        private bool m_calculating;

        protected AutoCalculation2(DocumentEditOutcomeInfo outcomeInfo, string tableName, string columnName, string expression)
        {
            m_outcomeInfo = outcomeInfo;
            m_tableName = tableName;
            m_columnName = columnName;
            m_expression = expression;

            var data = Data;
            if (data != null)
            {
                foreach (DataTable table in data.Tables)
                    table.ColumnChanged += OnColumnChanged;
            }
        }

        /// <summary>The formula's values are put in as text (true) or as numbers (false).</summary>
        protected abstract bool IsString { get; }

        private DataSet Data
        {
            get { return m_outcomeInfo != null && m_outcomeInfo.Outcome != null ? m_outcomeInfo.Outcome.Data : null; }
        }

        private void OnColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (m_calculating || (e.Column.Table.TableName == m_tableName && e.Column.ColumnName == m_columnName))
                return;
            Execute(sender);
        }

        /// <summary>
        /// Calculates the column in every row of its table; a row whose formula cannot be evaluated keeps
        /// its value.
        /// </summary>
        public void Execute(object sender)
        {
            var data = Data;
            if (data == null || string.IsNullOrEmpty(m_expression) || !data.Tables.Contains(m_tableName))
                return;
            var table = data.Tables[m_tableName];
            if (!table.Columns.Contains(m_columnName))
                return;

            m_calculating = true;
            try
            {
                var evaluator = new DataTable();
                for (int index = 0; index < table.Rows.Count; index++)
                {
                    var row = table.Rows[index];
                    if (row.RowState == DataRowState.Deleted)
                        continue;
                    var formula = s_tokens.Replace(m_expression, match => Substitute(match, data, table, index));
                    object value;
                    try
                    {
                        value = evaluator.Compute(formula, string.Empty);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (!Equals(row[m_columnName], value))
                        row[m_columnName] = value ?? DBNull.Value;
                }
            }
            finally
            {
                m_calculating = false;
            }
        }

        private string Substitute(Match match, DataSet data, DataTable current, int index)
        {
            var kind = match.Groups[1].Value.ToLowerInvariant();
            var table = current;
            if (match.Groups[2].Success)
            {
                int order = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                if (order < 1 || order > data.Tables.Count)
                    return Literal(null);
                table = data.Tables[order - 1];
            }
            var field = match.Groups[3].Value;
            if (!table.Columns.Contains(field) || table.Rows.Count == 0)
                return Literal(null);

            if (kind == "gridallrow")
            {
                decimal sum = 0;
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && !(row[field] is DBNull))
                        sum += Convert.ToDecimal(row[field], CultureInfo.InvariantCulture);
                }
                return IsString ? Literal(sum) : sum.ToString(CultureInfo.InvariantCulture);
            }

            var source = table.Rows[index < table.Rows.Count ? index : 0];
            return Literal(source[field]);
        }

        private string Literal(object value)
        {
            if (IsString)
                return "'" + (value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture)).Replace("'", "''") + "'";
            if (value == null || value is DBNull || Convert.ToString(value, CultureInfo.InvariantCulture).Trim().Length == 0)
                return "0";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
