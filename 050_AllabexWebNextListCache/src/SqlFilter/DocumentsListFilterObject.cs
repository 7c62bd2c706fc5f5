namespace Allabex.WebNext.ListCache.SqlFilter
{
    /// <summary>
    /// Тип фильтра списка документов
    /// </summary>
    public class DocumentsListFilterObject
    {
        /// <summary>
        /// Тип объединения фильтров
        /// </summary>
        public FilterUnion FiltersUnion;

        /// <summary>
        /// Набор фильтров
        /// </summary>
        public DocumentListSqlFilter[] Filters;

        /// <summary>
        /// Стартовый фильтр
        /// </summary>
        public string InitFilter;
    }
}
