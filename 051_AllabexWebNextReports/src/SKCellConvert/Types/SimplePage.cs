using System.Collections.Generic;

namespace Allabex.SKCellConvert.Types
{
    /// <summary>
    /// Лист отчёта
    /// </summary>
    public class SimplePage
    {
        /// <summary> Строки листа по индексу строки </summary>
        public Dictionary<int, SimpleRow> Rows { get; set; } = new Dictionary<int, SimpleRow>();
    }
}
