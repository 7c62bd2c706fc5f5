using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMEV.Utils.Extensions.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Allabex.SMEV.DomainObjects.Data
{
    /// <summary> Класс расширений Core.Data.CommandArguments. </summary>
    public static class CommandArgumentsExtensions
    {
        /// <summary>
        /// A new KsDbClient is built on every call, so callers own the returned client and nothing
        /// is shared between calls.
        /// </summary>
        public static KsDbClient GetDbClient(this CommandArguments arguments)
        {
            return new KsDbClient(arguments);
        }

        #region curlie bracketed
        /// <summary>Выполнить DataSet по заполненным данным. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="commandText">Текст комманды или процедура.</param>
        /// <param name="refCursorsCount">Количество RefCursors в результате выполнения (Каждый RefCursor будет представлен отдельной таблицей в возвращаемом DataSet.</param>
        /// <param name="parameters">The parameters.</param>
        public static DataSet ExecuteDataSetText(this CommandArguments arguments, string commandText, int refCursorsCount, Dictionary<string, object> parameters)
        {
            var dbParameters = GetDbParameters(arguments, parameters);
            return ExecuteDataSetText(arguments, commandText, refCursorsCount, dbParameters);
        }

        /// <summary>Выполнить DataSet по заполненным данным. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="commandText">Текст комманды или процедура.</param>
        /// <param name="refCursorsCount">Количество RefCursors в результате выполнения (Каждый RefCursor будет представлен отдельной таблицей в возвращаемом DataSet.</param>
        /// <param name="parameters">The parameters.</param>
        public static DataSet ExecuteDataSetText(this CommandArguments arguments, string commandText, int refCursorsCount, params DbParameter[] parameters)
        {
            return ExecuteDataSet(arguments, CommandType.Text, commandText, refCursorsCount, parameters);
        }

        /// <summary>Выполнить DataSet по заполненным данным. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="procName">Имя процедуры который необходимо выполнить.</param>
        /// <param name="refCursorsCount">Количество RefCursors в результате выполнения (Каждый RefCursor будет представлен отдельной таблицей в возвращаемом DataSet.</param>
        /// <param name="parameters">The parameters.</param>
        public static DataSet ExecuteDataSetSp(this CommandArguments arguments, string procName, int refCursorsCount, Dictionary<string, object> parameters)
        {
            var sqlParams = GetDbParameters(arguments, parameters);
            return ExecuteDataSetSp(arguments, procName, refCursorsCount, sqlParams);
        }

        /// <summary>Выполнить DataSet по заполненным данным. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="procName">Имя процедуры который необходимо выполнить.</param>
        /// <param name="refCursorsCount">Количество RefCursors в результате выполнения (Каждый RefCursor будет представлен отдельной таблицей в возвращаемом DataSet.</param>
        /// <param name="parameters">The parameters.</param>
        public static DataSet ExecuteDataSetSp(this CommandArguments arguments, string procName, int refCursorsCount, params DbParameter[] parameters)
        {
            return ExecuteDataSet(arguments, CommandType.StoredProcedure, procName, refCursorsCount, parameters);
        }

        private static DataSet ExecuteDataSet(this CommandArguments arguments, CommandType commandType, string commandText, int refCursorsCount, params DbParameter[] parameters)
        {
            // A null params array is replaced by an empty one so DataProvider always receives an
            // array, even when a caller passes null explicitly.
            if (parameters == null) parameters = new DbParameter[] { };
            if (commandType == CommandType.StoredProcedure)
            {
                // Only stored procedure names go through FixProcName; SQL text is passed through
                // unchanged.
                KsDbClient.FixProcName(ref commandText);
            }
            return DataProvider.ExecuteDataSet(arguments, null, commandType, commandText, refCursorsCount, parameters);
        }

        private static DbParameter[] GetDbParameters(this CommandArguments arguments, Dictionary<string, object> parameters)
        {
            // A null or empty dictionary yields an empty array, so the command runs with no
            // parameters instead of failing.
            if (parameters == null || parameters.Count == 0) return new DbParameter[] { };

            // Each key becomes the parameter name and each value its value, in dictionary
            // enumeration order.
            var result = parameters.Select(pair => DataProvider.CreateParameter(arguments, pair.Key, pair.Value))
                                   .ToArray();
            return result;
        }
        #endregion curlie bracketed

        /// <summary>Создание временной таблицы. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="data">Набор таблиц.</param>
        public static void CreateTempTable(this CommandArguments arguments, DbConnection connection, DataSet data)
        {
            // Every table in the set gets its own temporary table; an empty set creates nothing.
            arguments.CreateTempTable(connection, data.Tables.Cast<DataTable>());
        }

        /// <summary>Создание временной таблицы. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="tables">Таблицы.</param>
        public static void CreateTempTable(this CommandArguments arguments, DbConnection connection, params DataTable[] tables)
        {
            foreach (var table in tables)
            {
                CreateTempTable(arguments, connection, table);
            }
        }

        /// <summary>Создание временной таблицы. </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="tables">Таблицы.</param>
        public static void CreateTempTable(this CommandArguments arguments, DbConnection connection, IEnumerable<DataTable> tables)
        {
            foreach (var table in tables)
            {
                CreateTempTable(arguments, connection, table);
            }
        }

        private static void CreateTempTable(CommandArguments arguments, DbConnection connection, DataTable table)
        {
            var columns =
                table
                .Columns
                .Cast<DataColumn>()
                .Select(column =>
                {
                    var type = GetDbValueType(arguments.DataSourceType, column);
                    // Column names are trimmed but otherwise used as they stand, and every column
                    // is declared nullable, so DBNull values in rows can be inserted.
                    return $"{column.ColumnName.Trim()} {type.ToLower()} null";
                })
                .ToArray();
            // Rows are inserted into the name returned here rather than table.TableName, because
            // Utilities may give the temporary table a different name.
            var tempName = Utilities.CreateTempTable(table.TableName, arguments, connection, columns);
            var rows =
                table
                .Rows
                .Cast<DataRow>()
                .Select(row => row.ItemArray)
                .ToList();
            Utilities.InsertValues(tempName, arguments, connection, columns, rows);
        }

        private static string GetDbValueType(DataSourceTypes dataSourceType, DataColumn column)
        {
            var dbType = Utilities.GetDbTypeByDataType(dataSourceType, column.DataType);
            switch (dbType)
            {
                // Strings get the widest text type of each provider: varchar(max)-style on MsSql,
                // clob on Oracle, text on KsGisHydra98 and PostgreSql, and a fixed length of 8000
                // for any other source.
                case DataTypes.String: return
                    (dataSourceType == DataSourceTypes.MsSql) ? $"{dbType}(max)" :
                    (dataSourceType == DataSourceTypes.Oracle) ? "clob" :
                    (dataSourceType == DataSourceTypes.KsGisHydra98 || dataSourceType == DataSourceTypes.PostgreSql) ? "text" :
                    $"{dbType}(8000)";
                case DataTypes.Decimal:
                    // A column that carries its own precision and scale keeps them, e.g. p=18, s=2
                    // gives decimal(18,2).
                    if (column.GetDigitsProps(out var p, out var s))
                    {
                        return $"{dbType}({p},{s})";
                    }
                    else
                    {
                        // Without stored digits, 38,19 is used: 38 digits in total, 19 after the
                        // point and 19 before it.
                        return $"{dbType}(38,19)";
                    }
                // Other types use the enum name as the SQL type name, lowercased by the caller.
                default: return dbType.ToString();
            }
        }
    }
}
