using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    /// <summary>
    /// Column description for an import grid; Type and ParamValues drive matching against the
    /// document or dictionary lookup.
    /// </summary>
    public class GridColumn
    {
        /// <summary>
        /// колонки xlsx
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Бзирина колонки
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// видимость колонки
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Заголовок колокни
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Тип для сравнения с документом или сработки справочников
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Параметры типа (для сравнения с документом или сработки справочников)
        /// </summary>
        public string ParamValues { get; set; }
    }

    /// <summary>
    /// Grid layout bound to a dictionary by ObjectCode.
    /// </summary>
    public class GridSettings
    {
        /// <summary>
        /// код справочника
        /// </summary>
        public string ObjectCode { get; set; }
        /// <summary>
        /// приставка осноной таблци
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// Заголовок таблицы
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Колонки таблицы
        /// </summary>
        public List<GridColumn> Columns { get; set; }
    }
}
