using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects;
using Microsoft;

namespace Allabex.SMU.DomainObjects.Extensions
{
    /// <summary>
    /// Расширения для класса доступа к бд
    /// </summary>
    public static class DbAccessExtension
    {
        #region Методы

        /// <summary>
        /// Создает временную таблицу в БД и сохраняет в неё данные
        /// </summary>
        /// <param name="dbAccess">Доступ к счетчику бд</param>
        /// <param name="arguments">Параметры для подключения к БД</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="data">Набор таблиц для сохранения</param>
        /// <param name="cancellationToken">Токен отмены</param>
        public static async Task CreateTempTableAsync(this DbAccess dbAccess, CommandArguments arguments, DbConnection connection,
            DataSet data, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Runs without a transaction.
            await dbAccess.CreateTempTableAsync(arguments, connection, null, data, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Создает временную таблицу в БД и сохраняет в неё данные
        /// </summary>
        /// <param name="dbAccess">Доступ к счетчику бд</param>
        /// <param name="arguments">Параметры для подключения к БД</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="transaction">Транзакция в рамках которой выполняется создание временной таблицы</param>
        /// <param name="data">Набор таблиц для сохранения</param>
        /// <param name="cancellationToken">Токен отмены</param>
        public static async Task CreateTempTableAsync(this DbAccess dbAccess, CommandArguments arguments, DbConnection connection, DbTransaction transaction,
            DataSet data, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Every table in the set is copied, so an empty DataSet creates nothing.
            await dbAccess.CreateTempTableAsync(arguments, connection, transaction, cancellationToken, data.Tables.Cast<DataTable>().ToArray()).ConfigureAwait(false);
        }

        /// <summary>
        /// Создает временную таблицу в БД и сохраняет в неё данные
        /// </summary>
        /// <param name="dbAccess">Доступ к счетчику бд</param>
        /// <param name="arguments">Параметры для подключения к БД</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <param name="tables">Таблицы для сохранения</param>
        public static async Task CreateTempTableAsync(this DbAccess dbAccess, CommandArguments arguments, DbConnection connection,
            CancellationToken cancellationToken = default(CancellationToken), params DataTable[] tables)
        {
            // Runs without a transaction.
            await dbAccess.CreateTempTableAsync(arguments, connection, null, cancellationToken, tables).ConfigureAwait(false);
        }

        /// <summary>
        /// Создает временную таблицу в БД и сохраняет в неё данные
        /// </summary>
        /// <param name="dbAccess">Доступ к счетчику бд</param>
        /// <param name="arguments">Параметры для подключения к БД</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="transaction">Транзакция в рамках которой выполняется создание временной таблицы</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <param name="tables">Таблицы для сохранения</param>
        public static async Task CreateTempTableAsync(this DbAccess dbAccess, CommandArguments arguments, DbConnection connection, DbTransaction transaction,
            CancellationToken cancellationToken = default(CancellationToken), params DataTable[] tables)
        {
            // Tables are created one after another on the same connection and transaction, one
            // temp table per DataTable. If one fails, the tables before it have already been
            // created.
            foreach (var table in tables)
                await dbAccess.CreateTempTableAsync(arguments, connection, transaction, table, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Создает временную таблицу в БД и сохраняет в неё данные
        /// </summary>
        /// <param name="dbAccess">Доступ к счетчику бд</param>
        /// <param name="arguments">Параметры для подключения к БД</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="table">Таблица для сохранения</param>
        /// <param name="cancellationToken">Токен отмены</param>
        public static async Task CreateTempTableAsync(this DbAccess dbAccess, CommandArguments arguments, DbConnection connection,
            DataTable table, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Runs without a transaction.
            await dbAccess.CreateTempTableAsync(arguments, connection, null, table, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Создает временную таблицу в БД и сохраняет в неё данные
        /// </summary>
        /// <param name="dbAccess">Доступ к счетчику бд</param>
        /// <param name="arguments">Параметры для подключения к БД</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="transaction">Транзакция в рамках которой выполняется создание временной таблицы</param>
        /// <param name="table">Таблица для сохранения</param>
        /// <param name="cancellationToken">Токен отмены</param>
        public static async Task CreateTempTableAsync(this DbAccess dbAccess, CommandArguments arguments, DbConnection connection, DbTransaction transaction,
            DataTable table, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Each column becomes "name type null", so every temp column is nullable; the name is
            // trimmed and the type lowercased. The same array drives both the CREATE and the
            // INSERT, so its order must match the ItemArray order used for the rows.
            var columnsDefinition = table.Columns.Cast<DataColumn>()
                .Select(c =>
                {
                    var type = GetDbValueType(arguments.DataSourceType, c);
                    return string.Format("{0} {1} null", c.ColumnName.Trim(), type.ToLower());
                })
                .ToArray();

            // Inserts use the name returned here rather than table.TableName, because the created
            // temp table's name may differ from the source name.
            var tableName = await Utilities.CreateTempTableAsync(dbAccess, table.TableName, arguments, connection,
                transaction, columnsDefinition, cancellationToken).ConfigureAwait(false);

            // Each row is taken as an object array in column order. A table with no rows still
            // gets an empty temp table.
            var rows = table.Rows.Cast<DataRow>()
                .Select(row => row.ItemArray)
                .ToList();

            await Utilities.InsertValuesAsync(dbAccess, tableName, arguments, connection,
                transaction, columnsDefinition, rows, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Maps a column's .NET type to a column type for the given engine. Strings get an
        /// engine-specific unbounded or wide type, and currency gets a fixed precision. Every other
        /// type is returned as the DataTypes enum name.
        /// </summary>
        private static string GetDbValueType(DataSourceTypes dataSourceType, DataColumn column)
        {
            var type = Utilities.GetDbTypeByDataType(dataSourceType, column.DataType);
            switch (type)
            {
                case DataTypes.String:
                    // A plain string type would be too short or invalid on some engines. Oracle
                    // gets "(max)", Firebird gets clob, SQL Server and MySQL get text, and every
                    // other engine is capped at 8000 characters.
                    switch (dataSourceType) 
                    {
                        case DataSourceTypes.Oracle:
                            return string.Format("{0}(max)", type);
                        case DataSourceTypes.Firebird:
                            return "clob";
                        case DataSourceTypes.SqlServer:
                        case DataSourceTypes.MySQL:
                            return "text";
                        default:
                            return string.Format("{0}(8000)", type);
                    }
                case DataTypes.Currency:
                    // With precision 38 and scale 19, a value keeps 19 fractional digits and at
                    // most 19 integer digits.
                    return string.Format("{0}(38,19)", type);//decimal can have individual values from 28 upto 38 precision (oracle - 38)
                default:
                    return type.ToString();
            }
        }
        #endregion
    }
}
