using System;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Базовый класс ссылки на вложение
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class RefAttachmentHeaderBase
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
            // The root name RefAttachmentHeader is the element that RefAttachmentHeaderList
            // searches for when parsing, so renaming it breaks reading back.
            xmlDocument.LoadXml(String.Format("<RefAttachmentHeader xmlns=\"{0}\"></RefAttachmentHeader>", Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
