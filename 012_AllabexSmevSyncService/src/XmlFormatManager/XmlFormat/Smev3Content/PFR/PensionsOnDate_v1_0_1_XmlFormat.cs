/*
 * Identifies the PensionsOnDateResponse root and handles it by passing a single fixed info type to
 * the inherited Smev3InfoTypeSave. The response body is left unread.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class PensionsOnDate_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public PensionsOnDate_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsPensionsOnDate_v1_0_1(XmlElement element)
        {
            // Recognition requires an exact match of both the local name and the namespace, which
            // carries the version number.
            return element.LocalName == "PensionsOnDateResponse" && element.NamespaceURI == "http://kvs.pfr.com/pensions-on-date/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.PensionsOnDateV1_0_1);

            // Successful is returned without inspecting the element.
            return XmlProcessingResult.Successful;
        }
    }
}
