using Allabex.Core.Data;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    /// <summary>
    /// Аргументы для обработки ПРОТ. Проверка уровней. Этап 3
    /// </summary>
    [Serializable]
    public class XmlValColumnsArgs : IDomainObject
    {
        /// <summary>
        /// Идентификатору адаптера ПРОТ
        /// </summary>
        public Guid ProtRID { get; set; }

        /// <summary>
        /// Данные протоколаб которые требуют обработки
        /// </summary>
        public XmlProtData Data { get; set; }


        /// <summary>
        /// Unlike XmlProtArgs, ProtRID here stays Guid.Empty until the caller copies it in.
        /// </summary>
        public XmlValColumnsArgs() { }
    }
}
