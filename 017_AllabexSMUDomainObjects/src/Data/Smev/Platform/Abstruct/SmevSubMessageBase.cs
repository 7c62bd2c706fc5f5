using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс заключения электронного сообщения
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), Serializable]
    public abstract class SmevSubMessageBase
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
            // The namespace is taken from SmevVersion at call time.
            xmlDocument.LoadXml(String.Format("<SubMessage xmlns=\"{0}\"></SubMessage>", Namespaces.SmevNameSpace(SmevVersion)));
            return xmlDocument;
        }
    }
}
