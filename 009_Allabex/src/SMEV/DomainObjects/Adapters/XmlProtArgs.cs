using Allabex.Core.Data;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    /// <summary>
    /// Аргументы для обработки ПРОТ
    /// </summary>
    [Serializable]
    public class XmlProtArgs
    {
        /// <summary>
        /// Идентификатору адаптера ПРОТ
        /// </summary>
        public Guid ProtRID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Код обработки (0 - успех, 1 - не получилось, провал записи)
        /// </summary>
        public int Result { get; set; } = 1;

        /// <summary>
        /// Шапка новой строки
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Значения шапки
        /// </summary>
        public string HeaderData { get; set; }

        /// <summary>
        /// Список оставшихся колонок
        /// </summary>
        public Dictionary<string, string> Columns { get; set; }

        /// <summary>
        /// Данные протоколаб которые требуют обработки
        /// </summary>
        public XmlProtData Data { get; set; }


        /// <summary>
        /// Each new instance gets a fresh ProtRID and starts with Result 1, so a row counts as
        /// failed until a stage sets it to 0.
        /// </summary>
        public XmlProtArgs() { }
    }
}
