using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс элемента данных приложения, подписанные отправителем
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class SmevAppDataBase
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
            // These older message parts use SmevNameSpace keyed on SmevVersion, not the V3 basic
            // namespace.
            xmlDocument.LoadXml(String.Format("<AppData xmlns=\"{0}\"></AppData>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
