/*
 * Builds the T-SQL batch that hands a DataSet to the database. The batch creates one temp table
 * per schema table, fills them with INSERT ... SELECT rows, runs R_COME_SAVE with a sync flag of 1
 * or 0, and then drops the temp tables. Table and column lists come from the XsdSchema, not from
 * the DataSet. Literal values and SQL types come from the ToSqlValue and GetSqlType extensions.
 */
using System;
using System.Linq;
using System.Data;

using Allabex.Smev.Utils.Utils;
using Allabex.Smev.DomainObjects.Data;

namespace Allabex.Smev.DomainObjects.Utils
{
    public static class SqlUtils
    {

        public static string GetSaveScript(this DataSet ds, XsdSchema schema, bool sync)
        {
            return
                String.Format(
                    "{0}{1}{2} {3}\n {4}", GetCreateTablesScript(schema), GetInsertTablesScript(ds, schema), "EXEC R_COME_SAVE", sync ? "1" : "0", GetClearTablesScript(schema));
        }

        public static string GetInsertTablesScript(DataSet ds, XsdSchema schema)
        {
            string script = "";
            foreach (var table in schema.Tables)
            {
                // Tables without rows get no INSERT but are still created and dropped.
                if (ds.Tables[table.Name].Rows.Count==0)
                {
                    continue;
                }
                script = script + string.Format("INSERT INTO #{0}(", table.Name);
                foreach (var column in table.Columns)
                {
                    script = script + string.Format("{0},", column.Name);
                }
                // Cuts the trailing comma left by the loop, so "INSERT INTO #T(A,B," becomes
                // "INSERT INTO #T(A,B".
                script = script.Substring(0, script.Length - 1);
                script = script + ")\n";
                foreach (DataRow row in ds.Tables[table.Name].Rows)
                {
                    script = script + "SELECT ";
                    foreach (var column in table.Columns)
                    {
                        script = script +
                                 string.Format("{0},",
                                        (ds.Tables[table.Name].Columns.Contains(column.Name)
                                             ? row[column.Name]
                                             : column.DefaultValue).ToSqlValue(column.DataType));
                    }
                    script = script.Substring(0, script.Length - 1);
                    script = script + " UNION ALL \n";
                }
                // Removes the final " UNION ALL \n", which is exactly 12 characters, so two rows
                // end as SELECT ... UNION ALL SELECT ... with nothing after the last row.
                script = script.Substring(0, script.Length - 12);
            }
            return script + "\n";
        }

        public static string GetClearTablesScript(XsdSchema schema)
        {
            return schema.Tables.Aggregate("",
                                    (current, xsdTable) => current + String.Format("DROP TABLE #{0} \n", xsdTable.Name));
        }

        public static string GetCreateTablesScript(XsdSchema schema)
        {
            string script = "";
            foreach (var table in schema.Tables)
            {
                var fields = "";
                foreach (var column in table.Columns)
                {
                    fields = fields + string.Format("{0} {1},", column.Name, column.DataType.GetSqlType(column.Definitions));
                }
                // Drops the final comma of the field list, so "X t1,Y t2," becomes "X t1,Y t2".
                fields = fields.Substring(0, fields.Length - 1);
                script = script + String.Format("CREATE TABLE #{0} ({1}) \n", table.Name, fields);
            }
            return script;
        }
    }
}
