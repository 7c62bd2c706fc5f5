/*
 * Builds T-SQL text for temporary tables. DataTableToTempTableScript turns a DataTable into a
 * create script through CreateTempTableScript, which first prepends DropTempTableScript. It then
 * adds one INSERT whose rows are SELECT statements chained with UNION ALL. Every entry point adds
 * a leading "#" to the table name when it is missing, so the scripts always target a temporary
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects.Utils
{
    public static class QueryUtils
    {
        /// <summary>
        /// Placed between the per-row SELECTs so the whole table is inserted by a single INSERT
        /// statement.
        /// </summary>
        public static readonly string UnionAllSeparator = $"{Environment.NewLine}UNION ALL{Environment.NewLine}";

        public static string CreateTempTableScript(string tableName, params string[] tableColumns)
        {
            if (!tableName.StartsWith("#"))
                tableName = "#" + tableName;

            // Dropping first lets the script be rerun in the same session without a "table already
            // exists" error.
            string dropScript = DropTempTableScript(tableName);

            StringBuilder sb = new StringBuilder();
            sb.Append(dropScript)
              .AppendFormat("CREATE TABLE {0} ({1})", tableName, tableColumns.Join(","))
              .AppendLine();

            return sb.ToString();
        }

        public static string DropTempTableScript(string tableName)
        {
            if (!tableName.StartsWith("#"))
                tableName = "#" + tableName;

            return string.Format("IF OBJECT_ID('tempdb..{0}', 'U') IS NOT NULL DROP TABLE {0}{1}",
                tableName, Environment.NewLine);
        }

        public static string DataTableToTempTableScript(this DataTable dataTable, string tableName = null)
        {
            var sb = new StringBuilder();

            // With no name given, the DataTable's TableName is used, so "Orders" becomes
            // "#Orders".
            if (string.IsNullOrEmpty(tableName))
                tableName = dataTable.TableName;

            if (!tableName.StartsWith("#"))
                tableName = "#" + tableName;

            Dictionary<string, string> nameTypePairs = new Dictionary<string, string>(dataTable.Columns.Count);
            foreach (DataColumn dataColumn in dataTable.Columns.Cast<DataColumn>())
            {
                // Brackets quote the name and any inner "]" is doubled, so "a]b" becomes "[a]]b]".
                var columnName = "[" + dataColumn.ColumnName.Replace("]", "]]") + "]";
                var columnType = dataColumn.GetSqlType();
                nameTypePairs.Add(columnName, columnType);
            }

            string[] tableColumns = nameTypePairs.Select(pair => pair.Key + " " + pair.Value).ToArray();

            string tableScript = CreateTempTableScript(tableName, tableColumns);

            sb.AppendLine(tableScript);

            // An empty table yields only the drop and create script, with no INSERT.
            if (dataTable.Rows.Count > 0)
            {
                sb.AppendFormat("INSERT INTO {0} ({1})", tableName, nameTypePairs.Select(pair => pair.Key).Join(","));
                sb.AppendLine(dataTable.Rows.Cast<DataRow>()
                                            .Select(row => "SELECT " + row.GetSqlValues())
                                            .Join(UnionAllSeparator));

            }

            return sb.ToString();
        }
    }
}
