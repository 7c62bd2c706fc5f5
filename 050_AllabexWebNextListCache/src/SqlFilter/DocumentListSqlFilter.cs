using System.Collections.Generic;

namespace Allabex.WebNext.ListCache.SqlFilter
{
    /// <summary>
    /// Умный фильтр документов
    /// </summary>
    public class DocumentListSqlFilter
    {
        /// <summary>
        /// Имя свойства
        /// </summary>
        public string Property;

        /// <summary>
        /// Тип фильтрации
        /// </summary>
        public FilterType Type;

        /// <summary>
        /// Значение фильтра
        /// </summary>
        public string Value;

        /// <summary>
        /// Тип фильтрации - объединение
        /// </summary>
        public FilterUnion SubFiltersUnion;

        /// <summary>
        /// Коллекция подфильтров
        /// </summary>
        public List<DocumentListSqlFilter> SubFilters = new();
    }
}
