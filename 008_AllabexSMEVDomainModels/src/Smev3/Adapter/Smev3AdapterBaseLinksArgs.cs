using System.Collections.Generic;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Базовые аргументы с перечнем ссылок на сообщения
    /// </summary>
    public class Smev3AdapterBaseLinksArgs : Smev3AdapterBaseArgs
    {
        /// <summary>
        /// Ссылки на исходящие сообщения, для которых нужно получить результат
        /// </summary>
        public List<string> Links { get; set; }
    }
}
