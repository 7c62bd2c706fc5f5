using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    /// <summary>
    /// Table to export; Title falls back to Name while no title is set.
    /// </summary>
    public class ExportTable
    {
        public string Name { get; set; }

        private string _title;
        /// <summary>
        /// Setting null restores the fallback to Name, so Title is null only when Name is also
        /// null.
        /// </summary>
        public string Title { get { return _title ?? Name; } set { _title = value; } }

        public List<ExportColumn> Columns { get; set; }
    }

    /// <summary>
    /// Описывает колонку выгружаемой таблицы
    /// </summary>
    public class ExportColumn
    {
        /// <summary>
        /// соответствует имени колонки в источнике данных DataSet
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// соответствует заголовку колонки в xlsx файле
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// тип данных колонки: в этом поле определяется стиль формата ячейки, 
        /// если заполнение колонки предполагается записью строк (текста) или номера (целых чисел), 
        /// тогда можно пропустить это поле
        /// </summary>
        public ExportColumnType ColumnType { get; set; }
        /// <summary>
        /// Справочник
        /// </summary>
        public IExportData Dictionary { get; set; }
        /// <summary>
        /// Имя колонки колонки справочника
        /// </summary>
        public string DictColumnName { get; set; }
        /// <summary>
        /// Ширина столбца в таблице Excel
        /// </summary>
        public int? Width { get; set; }
        /// <summary>
        /// Родительский справочник
        /// </summary>
        public ExportRelation Parent { get; set; }
    }

    /// <summary>
    /// Link from an exported column to its parent dictionary column, for nested lookups.
    /// </summary>
    public class ExportRelation
    {
        /// <summary>
        /// соответствует имени колонки в источнике данных DataSet
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Имя колонки колонки справочника
        /// </summary>
        public string DictColumnName { get; set; }
    }
}
