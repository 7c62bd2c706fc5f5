using Allabex.Core.Data;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    /// <summary>
    /// Аргументы для обработки ПРОТ
    /// </summary>
    [Serializable]
    public class XmlHeaderArgs: IDomainObject
    {
        /// <summary>
        /// Идентификатору адаптера ПРОТ
        /// </summary>
        public Guid ProtRID { get; set; }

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
        public string Data { get; set; }

        /// <summary>
        /// Result defaults to 1 (failure); only an explicit 0 marks success, and ProtRID starts
        /// empty.
        /// </summary>
        public XmlHeaderArgs() { }
    }
}
