using System.Xml;

namespace Allabex.SMU.DomainObjects.Extensions
{
    /// <summary>
    /// Text of XML documents, as they are sent.
    /// </summary>
    public static class XmlDocumentExtension
    {
        /// <summary>
        /// The document's markup with its declaration, as it stands (no reformatting).
        /// </summary>
        public static string ToXmlString(this XmlDocument document)
        {
            return document.OuterXml;
        }
    }
}
