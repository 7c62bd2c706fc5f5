using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Базовый класс описания ошибки
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevFaultBase
    {
        /// <summary>
        /// Версия СМЭВ
        /// </summary>
        public string Version;

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // Code and Description are added as children in this same basic namespace.
            xmlDocument.LoadXml(String.Format("<SmevFault xmlns=\"{0}\"></SmevFault>", Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
