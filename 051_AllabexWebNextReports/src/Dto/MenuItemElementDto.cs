namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Класс описывает элемент меню
    /// </summary>
    public class MenuItemElementDto
    {
        /// <summary>
        /// Номер листа
        /// </summary>
        public int Sheet;

        /// <summary>
        /// Номер строки
        /// </summary>
        public int Row;

        /// <summary>
        /// Номер колонки
        /// </summary>
        public int Col;

        /// <summary>
        /// Индекс пункта меню в полученном массиве
        /// </summary>
        public int ItemIndex;
    }
}
