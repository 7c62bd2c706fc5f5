using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс данных СМЭВ-сообщения
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevMessageDataBase
    {
        /// <summary>
        /// Версия СМЭВ
        /// </summary>
        public string SmevVersion;

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // Subclasses append message data under this root in the SMEV namespace.
            xmlDocument.LoadXml(String.Format("<MessageData xmlns=\"{0}\"></MessageData>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
