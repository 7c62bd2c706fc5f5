namespace Allabex.SMEV.DomainModels.Tools
{
    /// <summary>
    /// Ошибка получения источника данных
    /// </summary>
    public enum GetDataSourceError
    {
        /// <summary>
        /// Нет ошибки
        /// </summary>
        None = 0,

        /// <summary>
        /// Не найден
        /// </summary>
        NotFount = 1,

        /// <summary>
        /// Найдено несколько
        /// </summary>
        MultipleFound = 2
    }
}
