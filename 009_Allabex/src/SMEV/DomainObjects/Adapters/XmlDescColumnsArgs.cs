using Allabex.Core.Data;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    /// <summary>
    /// Аргументы для обработки ПРОТ. Определений описаний. Этап 4
    /// </summary>
    [Serializable]
    public class XmlDescColumnsArgs : IDomainObject
    {
        /// <summary>
        /// Идентификатору адаптера ПРОТ
        /// </summary>
        public Guid ProtRID { get; set; }

        /// <summary>
        /// Шапка новой строки
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Список оставшихся колонок
        /// </summary>
        public Dictionary<string, string> Columns { get; set; }

        /// <summary>
        /// Columns is not initialised, so it stays null until assigned; readers must check before
        /// enumerating.
        /// </summary>
        public XmlDescColumnsArgs() { }
    }
}
