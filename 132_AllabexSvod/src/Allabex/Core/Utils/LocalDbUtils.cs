/*
 * Every public method opens its own SQLite connection through Open and disposes it before
 * returning, so no connection or transaction is shared between calls. CreateLocalDb only makes the
 * file exist. WriteTableToLocalBase turns the DataTable's columns into a create statement, inserts
 * every row that is not deleted with one reused parameterized command, then runs the index
 * statements, all in one transaction. ExecuteLocalDbQuery reads the result sets back into a
 * DataSet.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Multithreading;
using Microsoft.Data.Sqlite;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// The local database of the client: a SQLite file (e.g. the paging file of a list's outcome) that is
    /// created, filled with a table and queried by SQL text.
    /// </summary>
    public static class LocalDbUtils
    {
        /// <summary>Creates the file of an empty local database.</summary>
        public static void CreateLocalDb(string localDbPath)
        {
            // Opening in the default read-write-create mode makes the file if it is missing, and
            // the empty block closes the connection at once.
            using (var connection = Open(localDbPath))
            {
            }
        }

        /// <summary>
        /// Runs the statements of the query on the local database; the data set holds a table for each result set.
        /// </summary>
        public static DataSet ExecuteLocalDbQuery(IBackgroundHandler backgroundHandler, string localDbPath, string query)
        {
            var result = new DataSet();
            using (var connection = Open(localDbPath))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = query;
                using (var reader = command.ExecuteReader())
                {
                    // DataTable.Load moves the reader on to the next result set and closes it
                    // after the last one, so each pass takes one result set.
                    while (!reader.IsClosed)
                    {
                        var table = new DataTable();
                        table.Load(reader);
                        // Statements that return no columns, such as an update, give empty tables
                        // that are skipped, so table indexes do not follow statement order:
                        // "update t set a = 1; select a from t;" gives one table, at index 0.
                        if (table.Columns.Count > 0)
                            result.Tables.Add(table);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the table in the local database with the columns of the context's table, writes its rows
        /// and creates the indexes.
        /// </summary>
        public static void WriteTableToLocalBase(IBackgroundHandler backgroundHandler, LocalDbTableWriteContext writeContext)
        {
            var data = writeContext.Data;
            // "Data" becomes "[Data]", while "[Data]" is kept as it is.
            var tableName = writeContext.TableName.StartsWith("[") ? writeContext.TableName : "[" + writeContext.TableName + "]";
            var columns = data.Columns.Cast<DataColumn>().ToList();
            using (var connection = Open(writeContext.LocalDbPath))
            using (var transaction = connection.BeginTransaction())
            {
                // Example: an int column Id and a string column Name give "create table [T] ([Id]
                // integer, [Name] text);". If a table with that name already exists this throws,
                // and the uncommitted transaction is rolled back when it is disposed.
                Execute(connection, transaction, string.Format("create table {0} ({1});", tableName,
                    string.Join(", ", columns.Select(c => "[" + c.ColumnName + "] " + GetColumnType(c.DataType)))));
                using (var insert = connection.CreateCommand())
                {
                    insert.Transaction = transaction;
                    // For three columns the values part is "($p0, $p1, $p2)", and parameter i is
                    // matched to column i by position for every row.
                    insert.CommandText = string.Format("insert into {0} ({1}) values ({2});", tableName,
                        string.Join(", ", columns.Select(c => "[" + c.ColumnName + "]")),
                        string.Join(", ", columns.Select((c, i) => "$p" + i)));
                    for (var i = 0; i < columns.Count; i++)
                        insert.Parameters.Add(new SqliteParameter("$p" + i, null));
                    foreach (DataRow row in data.Rows)
                    {
                        // Reading the values of a deleted row would throw, so such rows are left
                        // out.
                        if (row.RowState == DataRowState.Deleted)
                            continue;
                        for (var i = 0; i < columns.Count; i++)
                            insert.Parameters[i].Value = row[i] ?? DBNull.Value;
                        insert.ExecuteNonQuery();
                    }
                }
                if (writeContext.Indexes != null)
                    foreach (var index in writeContext.Indexes)
                        Execute(connection, transaction, index);
                // The commit comes after the indexes, so a failure in the create, any insert or
                // any index statement leaves no part of the table behind.
                transaction.Commit();
            }
        }

        private static SqliteConnection Open(string localDbPath)
        {
            // The builder quotes a path that contains characters such as ';' instead of joining it
            // into the string.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = localDbPath }.ConnectionString);
            connection.Open();
            return connection;
        }

        private static void Execute(SqliteConnection connection, SqliteTransaction transaction, string text)
        {
            using (var command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = text;
                command.ExecuteNonQuery();
            }
        }

        private static string GetColumnType(Type type)
        {
            // int? becomes int and maps to integer, and bool is also stored as integer. DateTime,
            // Guid, string and any other type fall through to text.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(bool))
                return "integer";
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                return "real";
            if (type == typeof(byte[]))
                return "blob";
            return "text";
        }
    }
}
