using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Базовый класс структуры выбора СМЭВ-сообщения МЭВ
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class MessageTypeSelectorBase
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
            // Subclasses append their children under this root, which carries the basic namespace
            // for Version.
            xmlDocument.LoadXml(String.Format("<MessageTypeSelector xmlns=\"{0}\"></MessageTypeSelector>", Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
