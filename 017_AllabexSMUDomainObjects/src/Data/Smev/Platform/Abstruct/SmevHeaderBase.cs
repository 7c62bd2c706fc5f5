using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс дополнительного заголовка сообщения СМЭВ
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevHeaderBase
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
            // This SMEV header is separate from the SOAP header built in HeaderBase. It lives in
            // the SMEV namespace.
            xmlDocument.LoadXml(String.Format("<Header xmlns=\"{0}\"></Header>", Namespaces.SmevNameSpace(SmevVersion)));

            return xmlDocument;
        }
    }
}
