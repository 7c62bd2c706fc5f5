using System.Security.Cryptography.Xml;
using System.Xml;

namespace Allabex.Smev.Data
{
    /// <summary>
    /// Класс со специфичой работой с aXML-подпиьюп
    /// </summary>
    public class SmevSignedXml : SignedXml
    {
        private const string WSU_NAMESPACE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        /// <summary>
        /// Создает новый объект SmevSignedXml
        /// </summary>
        /// <param name="document">XmlDocument</param>
        public SmevSignedXml(XmlDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Получить Id-элемента
        /// </summary>
        /// <param name="document">XmlDocument</param>
        /// <param name="idValue">Id-элемента</param>
        /// <returns>XmlElement, если найден Id</returns>
        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            // Elements are looked up by the wsu:Id attribute, which the base class's default Id
            // lookup does not cover.
            XmlNamespaceManager xnManager = new XmlNamespaceManager(document.NameTable);
            xnManager.AddNamespace("wsu", WSU_NAMESPACE);
            string query = "//*[@wsu:Id]";

            XmlNodeList nodes = document.SelectNodes(query, xnManager);
            if (nodes == null)
            {
                return null;
            }

            XmlElement found = null;
            foreach (XmlNode node in nodes)
            {
                XmlElement element = node as XmlElement;
                // A null idValue is compared as an empty string; no element is returned when
                // more than one element matches.
                if (element != null && element.GetAttribute("Id", WSU_NAMESPACE) == (idValue ?? ""))
                {
                    if (found != null)
                    {
                        return null;
                    }
                    found = element;
                }
            }

            return found;
        }
    }
}
