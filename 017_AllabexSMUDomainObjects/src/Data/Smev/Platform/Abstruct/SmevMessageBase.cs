using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс сообщения СМЭВ
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevMessageBase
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
            // The namespace depends on SmevVersion, which must be assigned first.
            xmlDocument.LoadXml(String.Format("<Message xmlns=\"{0}\"></Message>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
