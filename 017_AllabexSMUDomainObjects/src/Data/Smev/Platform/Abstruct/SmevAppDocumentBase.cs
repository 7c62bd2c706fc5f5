using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс документа приложения, подписанные отправителем
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevAppDocumentBase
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
            // The default namespace comes from SmevVersion, so it must be set before calling.
            xmlDocument.LoadXml(String.Format("<AppDocument xmlns=\"{0}\"></AppDocument>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
