namespace Allabex.WebNext.ListCache.SqlFilter
{
    /// <summary>
    /// Перечисление типов сравнения
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Равно
        /// </summary>
        Equals = 0,
        /// <summary>
        /// Не равно
        /// </summary>
        NotEquals = 1,
        /// <summary>
        /// Меньше
        /// </summary>
        LessThan = 2,
        /// <summary>
        /// Меньше или равно
        /// </summary>
        LessThanOrEqualTo = 3,
        /// <summary>
        /// Больше
        /// </summary>
        GreaterThan = 4,
        /// <summary>
        /// Больше или равно
        /// </summary>
        GreaterThanOrEqualTo = 5,
        /// <summary>
        /// Подобно
        /// </summary>
        Like = 6,
        /// <summary>
        /// Соответствует
        /// </summary>
        Match = 7,
        /// <summary>
        /// Начинается с
        /// </summary>
        StartsWith = 8,
        /// <summary>
        /// Содержит
        /// </summary>
        Contains = 9,
        /// <summary>
        /// Заканчивается на
        /// </summary>
        EndsWith = 10,
        /// <summary>
        /// Не начинается с
        /// </summary>
        DoesNotStartsWith = 11,
        /// <summary>
        /// Не содержит
        /// </summary>
        DoesNotContains = 12,
        /// <summary>
        /// Не заканчивается на
        /// </summary>
        DoesNotEndsWith = 13,
        /// <summary>
        /// Не соответствует
        /// </summary>
        DoesNotMatch = 14,
        /// <summary>
        /// Не подобно
        /// </summary>
        NotLike = 15,
        /// <summary>
        /// Пусто
        /// </summary>
        Empty = 16,
        /// <summary>
        /// Не пусто
        /// </summary>
        NEmpty = 17,
        /// <summary>
        /// Не выбран
        /// </summary>
        CheckEmpty = 18,
        /// <summary>
        /// Выбран
        /// </summary>
        CheckNEmpty = 19,
        /// <summary>
        /// Частично выбран
        /// </summary>
        CheckIndeterminate = 20,
        /// <summary>
        /// Множественный фильтр
        /// </summary>
        MultipleFilter = 21,
        /// <summary>
        /// Выбран, Не выбран, Частично выбран and Множественный фильтр under the names the web core's
        /// list filters give them (045 FilterBuilderHelper, FilterUtils)
        /// </summary>
        Checked = CheckNEmpty,
        NotChecked = CheckEmpty,
        MarkerChecked = CheckIndeterminate,
        Union = MultipleFilter,
    }
}
