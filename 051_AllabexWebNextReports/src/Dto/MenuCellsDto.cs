using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Класс описывает набор ячеек управления формой выгрузки
    /// </summary>
    public class MenuCellsDto
    {
        /// <summary>
        /// Ассоциативный массив ячеек
        /// </summary>
        /// /// <example>
        /// MenuDictionary[<i>индекс листа</i>][<i>индекс строки</i>].Add(<i>индекс колонки</i>);
        /// </example>
        public readonly Dictionary<int, Dictionary<int, HashSet<int>>> MenuDictionary =
            new Dictionary<int, Dictionary<int, HashSet<int>>>();

        /// <summary>
        /// Ассоциативный массив значений
        /// </summary>
        /// <example>
        /// ValuesDictionary[<i>$$код</i>] = <i>номер параметра</i>
        /// </example>
        public readonly Dictionary<string, int> ValuesDictionary = new Dictionary<string, int>();
    }
}
