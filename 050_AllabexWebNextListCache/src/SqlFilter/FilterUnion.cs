namespace Allabex.WebNext.ListCache.SqlFilter
{
    /// <summary>
    /// Перечисление типов объединения для блоков фильтрации
    /// </summary>
    public enum FilterUnion
    {
        /// <summary>
        /// ИЛИ
        /// </summary>
        OR = 0,
        /// <summary>
        /// И
        /// </summary>
        AND = 1,
    }
}
