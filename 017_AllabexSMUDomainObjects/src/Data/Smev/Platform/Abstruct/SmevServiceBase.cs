using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс информации об используемом сервисе
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevServiceBase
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
            // The root namespace follows SmevVersion, and children must share it.
            xmlDocument.LoadXml(String.Format("<Service xmlns=\"{0}\"></Service>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
