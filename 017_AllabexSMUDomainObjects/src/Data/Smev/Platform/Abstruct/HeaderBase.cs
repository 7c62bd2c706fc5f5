using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс заголовка сообщения портала СМЭВ
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class HeaderBase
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
            // This uses the "soapenv" prefix where BodyBase uses "S". Both bind the same SOAP
            // namespace, so the elements match by URI.
            xmlDocument.LoadXml(String.Format("<soapenv:Header xmlns:soapenv=\"{0}\"></soapenv:Header>", Namespaces.SoapNameSpace));

            return xmlDocument;
        }
    }
}
