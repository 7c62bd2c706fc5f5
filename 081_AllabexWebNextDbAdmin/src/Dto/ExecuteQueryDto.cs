namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Collections.Generic;
    using System.Data;
    using TimeSpan = System.TimeSpan;

    public class ExecuteQueryDto
    {
        /// <summary> Произошла ли ошибка </summary>
        public bool hasError { get; set; }

        /// <summary> Список сообщений </summary>
        public List<string> messages { get; set; }
        
        /// <summary> Время выполнения </summary>
        public TimeSpan executionTime { get; set; }

        /// <summary> Таблицы с данными </summary>
        public List<TableInfo> tables { get; set; }

        /// <summary> Количество строк всего </summary>
        public int rowsCount { get; set; }

        /// <summary> Количество таблиц </summary>
        public int tablesCount { get; set; }
    }

    /// <summary>
    /// Информация по таблице
    /// </summary>
    public class TableInfo
    {
        /// <summary> Количество строк в таблице </summary>
        public int rowsCount { get; set; }

        /// <summary> Полная инфо по таблицам </summary>
        public List<Column> columns { get; set; }

        /// <summary> Данные - colName, value </summary>
        public DataTable table { get; set; }

        /// <summary>
        /// Holds rows as text lines; used instead of table when text output is asked for.
        /// </summary>
        public string[] text { get; set; }
    }
    
    public class Column
    {
        public string name { get; set; }
        public string type { get; set; }
    }
    /// <summary>
    /// Key is the table name and value the field types in column order.
    /// </summary>
    public class GetDboTablesSchemaDto
    {
        //  Ключ - имя таблицы, значение - типы полей таблицы
        //  Пример: tableName1 : [ "Char(100)", "Int", "SmallInt" ]
        public Dictionary<string,  List<string>> schema { get; set; }
    }    
}
