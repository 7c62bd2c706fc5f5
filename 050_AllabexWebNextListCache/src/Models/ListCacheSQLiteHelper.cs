/*
 * Generates SQLite SQL text and schema objects for a per-list cache database. CreateMainTable
 * rebuilds Table1 from a DataTable, giving it its own autoincrement __ID key and a checked_order
 * column. CreateCurrentTable and FillCurrentTableWithData then build and fill usr_current, whose
 * rows point back to Table1 rows through __SORT_ID, so Table1 must exist before usr_current is
 * filled. CreateInstanceTable adds the shared usr_instance table. The remaining helpers resolve
 * the cache database path and its connection settings and prepare schemas and raw tables.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.Utilities;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Allabex.WebNext.ListCache.Models
{
    public static class ListCacheSQLiteHelper
    {
        /// <summary>
        /// Autoincrement row key in both Table1 and usr_current; an incoming column with this name
        /// is dropped before Table1 is declared.
        /// </summary>
        private const string COLUMN_ID = "__ID";
        /// <summary>
        /// Holds the Table1 __ID of a row, so each usr_current row can be joined back to its Table1
        /// data.
        /// </summary>
        private const string SORT_ID = "__SORT_ID";
        private const string CHECKED_ORDER = "checked_order";

        private const string MAIN_TABLE_NAME = "Table1";
        private const string INSTANCE_TABLE_NAME = "usr_instance";
        private const string CURRENT_TABLE_NAME = "usr_current";

        /// <summary>
        /// ToSrv puts this before a name, so "Code" becomes "___Code".
        /// </summary>
        private const string PREFIX_COL_SRV = "___";

        /// <summary>
        /// Запрос на создание основной таблицы с данными списка
        /// </summary>
        /// <param name="table">Таблица с данными списка</param>
        /// <returns>SQL-выражение, которое создает таблицу с данными</returns>
        public static string CreateMainTable(DataTable table)
        {
            // This mutates the caller's DataTable; once the column is gone, GetColumnsDeclaration
            // adds its own autoincrement __ID declaration first.
            if (table.Columns.Contains(COLUMN_ID))
            {
                table.Columns.Remove(COLUMN_ID);
            }
            var columnDeclarations = GetColumnsDeclaration(table);
            // The dictionary ignores case, so an existing column named "Checked_Order" suppresses
            // this added declaration.
            if (!columnDeclarations.ContainsKey(CHECKED_ORDER))
            {
                //колонка необходима для сортировки. ///Bug 66055
                columnDeclarations.TryAdd(CHECKED_ORDER, "[checked_order] integer default(0)");
            }
            // The drop comes first so that repeated calls rebuild Table1; e.g. a string Name
            // column and an int Qty column give "create table Table1 (__ID integer not null
            // primary key autoincrement unique, [Name] text, [Qty] integer, [checked_order]
            // integer default(0));".
            return $"drop table if exists {MAIN_TABLE_NAME};\n" +
                $"create table {MAIN_TABLE_NAME} ({string.Join(",\n  ", columnDeclarations.Values.ToArray())});";
        }
        public static string GetMainTableCountData(string where)
        {
            // Here the where argument is a bare condition without the keyword and sees Table1 as
            // t; a null argument counts every row.
            return where == null
                ? $"select count(*) from Table1;"
                : $"select count(*) from {MAIN_TABLE_NAME} as t where {where};";
        }
        /// <summary>
        /// Запрос на создание таблицы с данными основной таблицы 
        /// в дальнейшем используется для фильтрации, сортировки и паджинации
        /// </summary>
        /// <param name="tableSchema">Схема колонок представления</param>
        /// <param name="columnChecked">Колонка объекта</param>
        /// <param name="columnCheckedOrder">Колонка выбранного объекта</param>
        /// <returns>SQL-выражение, которое создает таблицу с данными</returns>
        public static string CreateCurrentTable(TableSchema tableSchema, string columnChecked, string columnCheckedOrder)
        {
            StringBuilder sb = new StringBuilder();

            // The checked column is declared only if the schema has it; the order column only
            // needs a non-null name and is not looked up in the schema.
            bool bHasColumnChecked = true;
            bool bHasColumnCheckedOrder = columnCheckedOrder != null;

            if (!tableSchema.Columns.ContainsKey(columnChecked))
            {
                bHasColumnChecked = false;
            }
            // Interpolated nulls render as empty lines, so a table missing both optional columns
            // has just __ID and __SORT_ID; SQLite rejects this create if usr_current already
            // exists.
            sb.AppendLine($@"create table {CURRENT_TABLE_NAME} (
{COLUMN_ID} integer not null primary key autoincrement unique,
{(bHasColumnChecked ? columnChecked + " integer default(0)," : null)}
{(bHasColumnCheckedOrder ? columnCheckedOrder + " integer default(0)," : null)}
{SORT_ID} integer);");
            return sb.ToString();
        }
        /// <summary>
        /// Запрос, который заполняет таблицу данными (по умолчанию все данные).
        /// Однако если нужная таблица уже существует (например, после фильтрации),
        /// ей можно передать условие where для ограничения данных в таблице
        /// Это значительно ускоряет вывод данных фильтрованного представления тк нет смысла выбирать все данные
        /// </summary>
        public static string FillCurrentTableWithData(TableSchema tableSchema, string columnChecked, string columnCheckedOrder, string where, bool initial)
        {
            StringBuilder sb = new StringBuilder();

            // Uses the same rules as CreateCurrentTable, so the column lists match the table that
            // method created.
            bool bHasColumnChecked = true;
            bool bHasColumnCheckedOrder = columnCheckedOrder != null;
            if (!tableSchema.Columns.ContainsKey(columnChecked))
            {
                bHasColumnChecked = false;
            }
            // Unlike GetMainTableCountData, where is appended right after the alias, so it must
            // contain the keyword itself or be empty. The initial branch refills usr_current from
            // Table1, storing each Table1 __ID in __SORT_ID. The other branch narrows the current
            // set: it copies usr_current to a temp table, joins those rows to Table1 by __SORT_ID,
            // and keeps only the ones matching where. For example, previous __SORT_ID values 7, 3
            // and 9 with a where that rejects row 7 leave rows pointing to 3 and 9.
            sb.AppendLine(initial
                ? $@"delete from {CURRENT_TABLE_NAME};

insert into {CURRENT_TABLE_NAME}
(
    {(bHasColumnChecked ? columnChecked + "," : null)}
    {(bHasColumnCheckedOrder ? columnCheckedOrder + "," : null)}
    {SORT_ID}
)
select
    {(bHasColumnChecked ? columnChecked + "," : null)}
    {(bHasColumnCheckedOrder ? columnCheckedOrder + "," : null)}
    {COLUMN_ID}
from {MAIN_TABLE_NAME} as t {where};"
                : $@"create table temp_{CURRENT_TABLE_NAME} as select * from {CURRENT_TABLE_NAME};

delete from {CURRENT_TABLE_NAME};

insert into {CURRENT_TABLE_NAME}
(
    {(bHasColumnChecked ? columnChecked + "," : null)}
    {(bHasColumnCheckedOrder ? columnCheckedOrder + "," : null)}
    {SORT_ID}
)
select
    {(bHasColumnChecked ? columnChecked + "," : null)}
    {(bHasColumnCheckedOrder ? columnCheckedOrder + "," : null)}
    {SORT_ID}
from
(
    select * from temp_{CURRENT_TABLE_NAME} as t2
    inner join {MAIN_TABLE_NAME} as t1 on t1.{COLUMN_ID} = t2.{SORT_ID}
) as t {where};

drop table temp_{CURRENT_TABLE_NAME};");
            return sb.ToString();
        }
        /// <summary>
        /// Создает таблицу с общим(по всем пользователям) состоянием
        /// </summary>
        /// <returns>SQL-выражения, которое создает таблицу</returns>
        public static string CreateInstanceTable()
        {
            StringBuilder sb = new StringBuilder();
            // Because of "if not exists", repeated calls keep an existing usr_instance and its
            // rows.
            sb.Append("create table if not exists usr_instance (__ID integer, checked integer);");
            return sb.ToString();
        }
        /// <summary>
        /// Returns an already completed task. When columnChecked is null or empty, no schema is
        /// created and the result is null, because the later adds use ?. and skip.
        /// </summary>
        public static Task<TableSchema> GetClientTableSchemaAsync(IDataAdjuster dataAdjuster, TableSchema tableSchema, string columnChecked, string columnCheckedOrder)
        {
            TableSchema tableSchemaClient = null;
            ColumnSchema columnSchemaClient;
            if (!string.IsNullOrEmpty(columnChecked))
            {
                tableSchemaClient = new TableSchema();
                // If the view schema lacks the checked column, a new Int16 column is made for it;
                // in both cases its default is forced to 0.
                columnSchemaClient = tableSchema.Contains(columnChecked) ? new ColumnSchema(tableSchema[columnChecked]) : new ColumnSchema(new DataColumn(columnChecked, typeof(Int16)), columnChecked);
                columnSchemaClient.DefaultValue = 0;
                tableSchemaClient.Columns.Add(columnSchemaClient.ColumnName, columnSchemaClient);
            }
            // Key columns keep the view schema's order and are matched to the adjuster's
            // KeyColumns ignoring case.
            foreach (string col in tableSchema.Columns.Keys.Where(col => dataAdjuster.KeyColumns.Contains(col, StringComparer.OrdinalIgnoreCase)))
            {
                columnSchemaClient = new ColumnSchema(tableSchema[col]);
                tableSchemaClient?.Columns.Add(columnSchemaClient.ColumnName, columnSchemaClient);
                columnSchemaClient = new ColumnSchema(tableSchema[col]);
                columnSchemaClient.ColumnName = ToSrv(columnSchemaClient.ColumnName);
            }
            // Unlike the checked column, the order column is copied only when the view schema
            // already has it.
            if (!string.IsNullOrEmpty(columnCheckedOrder) && tableSchema.Contains(columnCheckedOrder))
            {
                columnSchemaClient = new ColumnSchema(tableSchema[columnCheckedOrder]);
                tableSchemaClient?.Columns.Add(columnSchemaClient.ColumnName, columnSchemaClient);
            }
            var task = Task.FromResult(tableSchemaClient);
            return task;
        }
        public static string GetPathToTempDb(string dataBase)
        {
            // For example, "Orders" gives ./temp/db/Orders.db3, relative to the process working
            // directory.
            var fileName = dataBase + ".db3";
            return Path.Combine(".", "temp", "db", fileName);
        }
        public static IEnumerable<string> GetColumnsSqliteType(IEnumerable<DataColumn> columns)
        {
            // Each column becomes "name type", e.g. an int Qty with default 5 gives "Qty integer
            // default(5)"; unlike GetColumnsDeclaration, names are not bracketed.
            return columns.Select(c => c.ColumnName + " " + GetColumnSqliteType(c.ColumnName, c.DataType, c.DefaultValue)).ToList();
        }
        public static string GetDefaultDbConnection()
        {
            // The value read from this logging setting is used as a file path and returned
            // unchanged.
            const string DB_SECTION_NAME = "Serilog:WriteTo:1:Args:configureLogger:WriteTo:0:Args:sqliteDbPath";
            IConfigurationRoot configurationRoot = CustomSettings<SystemSettings, PlatformConfigSection>.Config.ConfigurationRoot;
            var connectionString = configurationRoot.GetSection(DB_SECTION_NAME).Value;
            // A missing setting or file fails the File.Exists check, and the exception names only
            // the file, not its full path.
            if (!File.Exists(connectionString))
            {
                throw new FileNotFoundException("Не удалось найти базу данных " + Path.GetFileName(connectionString));
            }
            return connectionString;
        }
        /// <summary>
        /// Mutates and returns the same table. Reading row[3] on every row needs at least four
        /// columns. When that cell parses as a Guid, its canonical text moves to index 5 and index
        /// 3 is cleared.
        /// </summary>
        public static DataTable BuildCorrectDataTable(DataTable defaultDataTable, string columnChecked)
        {
            defaultDataTable.Columns.Add(columnChecked, typeof(int));
            defaultDataTable.Columns[columnChecked].DefaultValue = 0;
            foreach (DataRow row in defaultDataTable.Rows)
            {
                row[columnChecked] = 0;
                if (!Guid.TryParse(row[3].ToString(), out Guid newGuid))
                {
                    continue;
                }
                row[5] = newGuid.ToString();
                row[3] = string.Empty;
            }
            // Accepting the changes leaves the rows Unchanged, with the edited values as their
            // original values.
            defaultDataTable.AcceptChanges();
            return defaultDataTable;
        }
        /// <summary>
        /// Client id, culture, sniff mode and title come from the arguments, so
        /// arguments.ConnectionSettings must be set; the source type and licensing are fixed.
        /// </summary>
        public static ConnectionSettings GetConnectionSettings(CommandArguments arguments, string dataBase)
        {
            return new ConnectionSettings()
            {
                ClientAppId = arguments.ClientAppId,
                CultureName = arguments.CultureName,
                DataBase = dataBase,
                DataSourceType = DataSourceTypes.SQLite,
                LicensingMode = LicensingMode.System,
                SniffMode = arguments.ConnectionSettings.SniffMode,
                Title = arguments.ConnectionSettings.Title,
            };
        }
        #region ==========	Private methods	==========
        private static Dictionary<string, string> GetColumnsDeclaration(DataTable table)
        {
            // Keys ignore case, so two columns that the fixer maps to the same name make Add
            // throw.
            Dictionary<string, string> columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!table.Columns.Contains(COLUMN_ID))
                columns.Add(COLUMN_ID, COLUMN_ID + " integer not null primary key autoincrement unique");
            foreach (DataColumn column in table.Columns)
            {
                string type = GetColumnSqliteType(column.ColumnName, column.DataType, column.DefaultValue);
                // The key uses the fixed name, but the declaration keeps the original name in
                // brackets.
                columns.Add(ColumnNameFixer.FixColumnNameCase(column.ColumnName), $"[{column.ColumnName}] {type}");
            }
            return columns;
        }
        private static string GetColumnSqliteType(string columnName, Type columnType, object defaultValue)
        {
            // Unlike the declaration made in GetColumnsDeclaration, this one has no autoincrement.
            if (columnName.Equals(COLUMN_ID, StringComparison.InvariantCultureIgnoreCase))
            {
                return "integer not null primary key unique";
            }
            var sb = new StringBuilder();
            switch (Type.GetTypeCode(columnType))
            {
                case TypeCode.Boolean:
                    sb.Append("boolean");
                    break;
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                    sb.Append("integer");
                    if (!defaultValue.IsNullOrDBNull())
                    {
                        sb.Append($" default({Convert.ToInt32(defaultValue)})");
                    }
                    break;
                // UInt32 values can exceed Int32, so they share bigint and the Int64 conversion
                // with Int64.
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    sb.Append("bigint");
                    if (!defaultValue.IsNullOrDBNull())
                    {
                        sb.AppendFormat($" default({Convert.ToInt64(defaultValue)})");
                    }
                    break;
                case TypeCode.Object:
                    // Guid maps to text; any other object type, such as byte[], maps to blob.
                    if (columnType == typeof(Guid))
                    {
                        sb.Append("text");
                    }
                    else
                    {
                        sb.Append("blob");
                    }
                    break;
                case TypeCode.DateTime:
                    sb.Append("datetime");
                    break;
                case TypeCode.Decimal:
                    sb.Append("numeric");
                    break;
                case TypeCode.Single:
                case TypeCode.Double:
                    sb.Append("real");
                    break;
                case TypeCode.String:
                    sb.Append("text");
                    if (!defaultValue.IsNullOrDBNull())
                    {
                        // A string default is run through ToDBAwareString before it goes into the
                        // SQL text.
                        sb.Append($" default({Convert.ToString(defaultValue).ToDBAwareString()})");
                    }
                    break;
                // Other type codes, such as Char, SByte or UInt64, get an empty type, so the
                // column is declared by name only.
                default:
                    break;
            }
            return sb.ToString();
        }
        private static string ToSrv(string columnName)
        {
            return PREFIX_COL_SRV + columnName;
        }
        #endregion
    }
}
