using System.Collections.Generic;

namespace Allabex.SKCellConvert.Types
{
    /// <summary>
    /// Строка отчёта
    /// </summary>
    public class SimpleRow
    {
        /// <summary> Ячейки строки по индексу колонки </summary>
        public Dictionary<int, SimpleCell> Cells { get; set; } = new Dictionary<int, SimpleCell>();
    }
}
