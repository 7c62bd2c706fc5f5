/*
 * Sends a DataSet to the database through a save stored procedure and collects what that procedure
 * reports. SaveAsync gets a table script for the procedure from dbo.RA_SCRIPT_SAVE_TABLE and runs
 * it. It then prepares each described table with GetServerTable and sends its rows as batched
 * INSERT text from ToInsertScript and GetValue. Last, it calls the procedure with a new GUID and
 * reads dbo.RA_OUTPUT_SELECT by that GUID. Every step shares the one connection opened at the
 * start.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.Smeta.DomainObjects.SaveResults;
using Allabex.Smeta.Utils;
using Allabex.Smeta.Utils.Utils;
using Allabex.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Utils
{
    public static class AdapterUtils
    {
        /// <summary>
        /// The number of INSERT statements joined into one command text; each chunk runs as its own
        /// command.
        /// </summary>
        private const int INSERT_BATCH_SIZE = 200;

        #region db params
        /// <summary>
        /// Returns the same parameter, so the type and size can be chained onto a Param call, as
        /// SaveAsync does.
        /// </summary>
        public static DbParameter SetType(this DbParameter parameter, DbType type)
        {
            parameter.DbType = type;
            return parameter;
        }
        
        public static DbParameter SetSize(this DbParameter parameter, int size)
        {
            parameter.Size = size;
            return parameter;
        }
        #endregion

        #region Sql Server Output
        /// <summary>
        /// Builds an error-message suffix from the info messages on this connection. For messages
        /// "a" and "b" it returns ":", a line break, "a", a line break and "b". With no listener or
        /// no messages, the result is empty.
        /// </summary>
        public static string GetPrintMessage(DbAccess dbAccess, DbConnection connection)
        {
            var listener = dbAccess.GetInfoMessagesListener(connection);
            if (listener?.InfoMessages != null)
                return $":{Environment.NewLine}{StringHelper.ToString<string>(listener.InfoMessages, Environment.NewLine)}";

            return string.Empty;
        }

        #endregion

        #region SaveAsync
        /// <summary>
        /// When dataSet is not null, it needs at least description.Count tables, because the i-th
        /// description entry pairs by position with Tables[i]. The entry key is the server table
        /// name and its value holds the table options. The connection is disposed on every exit.
        /// </summary>
        public static async Task<SmetaSaveResult> SaveAsync(
           DbSession dbSession,
           DataSet dataSet,
           string storedProcedure,
           Dictionary<string, ServerTable> description,
           CancellationToken cancellationToken = default)
        {
            var connection = await dbSession.GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                // Size -1 leaves the output string unbounded, so a long script is not cut off.
                var vcScript = dbSession.Param("vcScript", string.Empty, ParameterDirection.Output).SetSize(-1);
                await dbSession.ExecuteNonQueryAsync(connection, CommandType.StoredProcedure,
                    "dbo.RA_SCRIPT_SAVE_TABLE",
                    cancellationToken,
                    vcScript,
                    dbSession.Param("vcSaveProc", storedProcedure),
                    dbSession.Param("tMode", (int?)0)).ConfigureAwait(false);
                
                var scriptText = vcScript.Value.ToString();
                if (string.IsNullOrEmpty(scriptText))
                    throw new Exception($"Отсутствует скрипт создания временных таблиц сохранения данных для хранимой процедуры {storedProcedure}:\n" + GetPrintMessage(dbSession.DbAccess, connection));

                await dbSession.ExecuteNonQueryAsync(connection, CommandType.Text, scriptText, cancellationToken).ConfigureAwait(false);

                for (int i = 0; i < description.Count; i++)
                {
                    // A null dataSet or a table without rows sends nothing, but the index still
                    // advances, so the positions keep matching.
                    if (dataSet != null && dataSet.Tables[i].HasRows())
                    {
                        var desc = description.ElementAt(i);
                        var table = GetServerTable(dataSet.Tables[i], desc.Value);

                        // Dates are written in the yyyyMMdd HH:mm:ss pattern, and every string is
                        // trimmed on both sides.
                        await TableToServerAsync(dbSession, connection, table, desc.Key, "yyyyMMdd HH:mm:ss", StringTrimMode.TrimAll).ConfigureAwait(false);
                    }
                }

                // The same parameter object goes to both the save call and the output query, so
                // both see one GUID.
                var uGuidParam = dbSession.Param("uGUID", Guid.NewGuid());

                // On SQL Server the procedure is run once with a return-value parameter and its
                // value is used; elsewhere the scalar call runs it.
                object ret;
                if (dbSession.ConnectionSettings.DataSourceType == DataSourceTypes.SqlServer)
                {
                    var retParam = dbSession.Param("ret", null, ParameterDirection.ReturnValue).SetType(DbType.Int32);
                    await dbSession.ExecuteNonQueryAsync(connection, CommandType.StoredProcedure,
                        "dbo." + storedProcedure,
                        cancellationToken,
                        uGuidParam,
                        retParam).ConfigureAwait(false);
                    ret = retParam.Value;
                }
                else
                {
                    ret = await dbSession.ExecuteScalarAsync(connection, null, CommandType.StoredProcedure,
                        "dbo." + storedProcedure,
                        cancellationToken,
                        uGuidParam).ConfigureAwait(false);
                }

                // The converted procedure result becomes ErrorID.
                var outResult = Utilities.Utils.ConvertToInt(ret);

                // Reads the output for the same GUID. SmetaSaveResult keeps a copy of its first
                // table and the connection's info messages.
                var smetaSaveResult = new SmetaSaveResult(await dbSession.ExecuteDataSetAsync(connection, CommandType.StoredProcedure,
                        "dbo.RA_OUTPUT_SELECT",
                        1,
                        cancellationToken,
                        uGuidParam).ConfigureAwait(false),
                    storedProcedure, outResult,
                    dbSession.DbAccess.GetInfoMessagesListener(connection).InfoMessages);

                return smetaSaveResult;
            }
            finally
            {
                connection?.Dispose();
            }
        }

        private static async Task TableToServerAsync(DbSession dbSession, DbConnection dbConnection, DataTable table, string serverTableName, string sqlDateFormat, StringTrimMode trimMode)
        {
            // An empty table or a missing server table name sends nothing.
            if (table.Rows.Count == 0 || string.IsNullOrEmpty(serverTableName)) 
                return;

            try
            {
                var insertText = table.ToInsertScript(serverTableName, sqlDateFormat, false, trimMode);
                if (insertText.Count > 0)
                {
                    foreach (var item in insertText)
                    {
                        // The last chunk is an empty string when the row count is an exact
                        // multiple of the batch size, so empty chunks are skipped. Leading line
                        // breaks are trimmed before each chunk runs.
                        if (!string.IsNullOrEmpty(item))
                            await dbSession.ExecuteNonQueryAsync(dbConnection, CommandType.Text, item.TrimStart('\n'), CancellationToken.None);
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                // The new exception carries the server and local table names in front of the
                // original message.
                throw new Exception($"Таблица {serverTableName}({table.TableName}): {ex.Message}");
            }
        }
        
        /// <summary>
        /// Builds one INSERT per row. Primary-key columns and columns whose name ends in "_Id", in
        /// any case, are left out. Column names are lower-cased and double-quoted with inner quotes
        /// doubled, so My"Col becomes "my""col". With shortFormat the column list is omitted, so
        /// the values must line up with the target's own column order.
        /// </summary>
        public static List<string> ToInsertScript(this DataTable table, string tableName, string sqlDateFormat, bool shortFormat, StringTrimMode trimMode)
        {
            var result = new List<string>();
            var n = 0;
            var sb = new StringBuilder();

            foreach (DataRow row in table.Rows)
            {
                var values = string.Empty;
                var columns = string.Empty;

                foreach (DataColumn col in table.Columns)
                {
                    if (!table.PrimaryKey.Contains(col) && !col.ColumnName.EndsWith("_Id", StringComparison.InvariantCultureIgnoreCase))
                    {
                        columns += $"\"{col.ColumnName.ToLower().Replace("\"", "\"\"")}\",";
                        values += row.GetValue(col.ColumnName, sqlDateFormat, trimMode) + ",";
                    }
                }
                columns = columns.Substring(0, columns.Length - 1);
                values = values.Substring(0, values.Length - 1);

                if (shortFormat)
                    sb.AppendFormat("INSERT INTO {0} VALUES({1})", tableName, values);
                else
                    sb.AppendFormat("INSERT INTO {0}({1}) VALUES({2})", tableName, columns, values);
                sb.AppendLine();

                n++;
                // Every INSERT_BATCH_SIZE rows close a chunk. For example, 450 rows give chunks of
                // 200, 200 and 50 statements, and 400 rows give 200, 200 and an empty string.
                if (n == INSERT_BATCH_SIZE)
                {
                    result.Add(sb.ToString());
                    sb = new StringBuilder();
                    n = 0;
                }
            }

            // The remainder is always added, so an empty table yields a list holding one empty
            // string.
            result.Add(sb.ToString());
            return result;
        }

        /// <summary>
        /// Renders one field as SQL text. DBNull becomes NULL, dates use sqlDateFormat, and strings
        /// are trimmed according to trimMode; both dates and strings then pass through
        /// StringHelper.ToDBAwareString.
        /// </summary>
        private static string GetValue(this DataRow row, string fieldName, string sqlDateFormat, StringTrimMode trimMode)
        {
            var value = row[fieldName];
            if (value == DBNull.Value)
                return "NULL";

            if (value is DateTime time) return StringHelper.ToDBAwareString(time.ToString(sqlDateFormat));
            if (value is string)
            {
                switch (trimMode)
                {
                    case StringTrimMode.TrimAll:
                        return StringHelper.ToDBAwareString(value.ToString().Trim());
                    case StringTrimMode.TrimStart:
                        return StringHelper.ToDBAwareString(value.ToString().TrimStart());
                    case StringTrimMode.TrimEnd:
                        return StringHelper.ToDBAwareString(value.ToString().TrimEnd());
                    case StringTrimMode.NoTrim:
                        return StringHelper.ToDBAwareString(value.ToString());
                }
            }
            if (value is Guid) return StringHelper.ToDBAwareString(value.ToString().Trim());

            // Invariant culture keeps a dot as the decimal separator, so 1.5 stays "1.5" even
            // under cultures that write "1,5".
            if (value is float || value is decimal || value is double)
                return Convert.ToString(value, CultureInfo.InvariantCulture);

            if (value is bool)
                return ((bool)value ? 1 : 0).ToString(CultureInfo.InvariantCulture);

            // Bytes become a hex literal: {10, 255} gives "0x0AFF".
            if (value is byte[] bytes)
                return "0x" + BitConverter.ToString(bytes).Replace("-", "");

            return value.ToString();
        }

        /// <summary>
        /// Returns the values of the comma-separated columnNames in the given order, each converted
        /// by DbUtilities.GetDbAwareValue for the given server kind. Names are not trimmed, so "A,
        /// B" looks up " B". Null or empty names yield an empty list.
        /// </summary>
        public static List<string> BuildRowValues(DataSourceTypes dataSourceType, DataTable table, string columnNames, DataRow row)
        {
            var result = new List<string>();
            if (!string.IsNullOrEmpty(columnNames))
            {
                foreach (var columnName in columnNames.Split(','))
                {
                    var column = table.Columns[columnName];

                    result.Add(DbUtilities.GetDbAwareValue(dataSourceType, row[column.ColumnName], out DataTypes dataType));
                }
            }

            return result;
        }

        /// <summary>
        /// The row values on the server kind of the command arguments.
        /// </summary>
        public static List<string> BuildRowValues(CommandArguments arguments, DataTable table, string columnNames, DataRow row)
        {
            return BuildRowValues(arguments.DataSourceType, table, columnNames, row);
        }

        /// <summary>
        /// Throws when the command carries fewer arguments than the call reads.
        /// </summary>
        public static void CheckArguments(CommandArguments arguments, int count)
        {
            // A null arguments object also throws.
            if (arguments == null || arguments.Length < count)
            {
                throw new ArgumentException(string.Format("The command expects {0} arguments.", count), "arguments");
            }
        }
        #endregion

        #region SetSmetaTask
        /// <summary>
        /// Needs at least two tables in outcome.Data and a row in the second one; only its first
        /// row is read. The values go into static SmetaTask members shared by every reader.
        /// </summary>
        public static void SetSmetaTask(IRelationalOutcome outcome)
        {
            var row = outcome.Data.Tables[1].Rows[0];

            // A NULL SHOW_ALL counts as false, and a NULL LINK_DEP sets CurrentDepLink to null.
            SmetaTask.ShowAll = !(row["SHOW_ALL"] is DBNull) && ((bool)row["SHOW_ALL"]);
            SmetaTask.CurrentDepLink = row["LINK_DEP"] is DBNull ? (int?)null : Convert.ToInt32(row["LINK_DEP"]);
        }
        
        #endregion

        #region statics
        
        /// <summary>
        /// Works on a copy, so the caller's table and its row states stay untouched. Listed columns
        /// are dropped only if they are present.
        /// </summary>
        private static DataTable GetServerTable(this DataTable table, ServerTable serverTable)
        {
            var tableToServer = table.Copy();

            if (serverTable?.ColumnsToDelete != null && serverTable.ColumnsToDelete.Length > 0)
            {
                foreach (var eachColumnName in serverTable.ColumnsToDelete.Where(columnName => tableToServer.Columns.Contains(columnName)))
                    tableToServer.Columns.Remove(eachColumnName);
            }

            // With no options, or with HasDelColumn set, and no DEL column yet, a DEL flag column
            // is put first. Clearing the primary key there means ToInsertScript no longer skips
            // the key columns.
            if ((serverTable == null || serverTable.HasDelColumn) && !tableToServer.Columns.Contains("DEL"))
            {
                //insert the new column
                tableToServer.Columns.InsertAt("DEL", 0, typeof(int));
                //remove primary key constraint
                tableToServer.PrimaryKey = new DataColumn[0];
            
                // MaxLength -1 lifts the length limit on every limited column.
                foreach (DataColumn column in tableToServer.Columns)
                {
                    if (column.MaxLength > 0)
                        column.MaxLength = -1;
                }

                //init flag
                foreach (DataRow row in tableToServer.Rows)
                {
                    // Deleted rows can't be read until RejectChanges restores their values; they
                    // are then sent with DEL = 1. Added and modified rows get DEL = 0, and
                    // unchanged rows keep DEL as NULL.
                    switch (row.RowState)
                    {
                        case DataRowState.Deleted:
                            row.RejectChanges();
                            row["DEL"] = 1;
                            break;

                        case DataRowState.Added:
                        case DataRowState.Modified:
                            row["DEL"] = 0;
                            break;
                    }
                }
            }
            // AcceptChanges marks every row unchanged. When no DEL column was added here, rows
            // still marked Deleted are removed at this step and never sent.
            tableToServer.AcceptChanges();
            return tableToServer;
        }
        #endregion
    }
}
