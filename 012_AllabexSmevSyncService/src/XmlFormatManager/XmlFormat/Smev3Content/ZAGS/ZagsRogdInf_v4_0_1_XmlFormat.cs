/*
 * Handles a ROGDINFResponse root. Processing passes the info type to the base class, deserializes
 * the element into the typed response, and forwards it to ZagsInfResponseSave, which is inherited
 * from ZagsInf_XmlFormat. This class adds no fields or mapping of its own.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1.ZagsRogdInf_v4_0_1;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    public class ZagsRogdInf_v4_0_1_XmlFormat : ZagsInf_XmlFormat
    {
        public ZagsRogdInf_v4_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsZagsRogdInf_v4_0_1(XmlElement element)
        {
            // Both the local name and the versioned namespace must match exactly; a root from
            // another version returns false.
            return element.LocalName == "ROGDINFResponse" && element.NamespaceURI == "urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.ZagsRogdInfV4_0_1);

            // A deserialization failure throws here, after Smev3InfoTypeSave has already been
            // called.
            var response = Serializer.DeserializeFromXmlElement<ROGDINFResponse>(Element);

            ZagsInfResponseSave(response);

            return XmlProcessingResult.Successful;
        }
    }
}
