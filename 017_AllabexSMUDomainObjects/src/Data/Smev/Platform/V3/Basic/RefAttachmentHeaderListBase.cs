using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Базовый класс описания вложения к сообщению
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class RefAttachmentHeaderListBase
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
            // Child headers use the same basic namespace, so they nest without extra xmlns
            // declarations.
            xmlDocument.LoadXml(String.Format("<RefAttachmentHeaderList xmlns=\"{0}\"></RefAttachmentHeaderList>", Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
