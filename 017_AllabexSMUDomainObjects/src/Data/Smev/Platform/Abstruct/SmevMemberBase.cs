using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс информации об участнике электронного взаимодействия
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevMemberBase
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
            // The root takes its namespace from SmevVersion. Children added later need the same
            // URI.
            xmlDocument.LoadXml(String.Format("<SmevMember xmlns=\"{0}\"></SmevMember>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
