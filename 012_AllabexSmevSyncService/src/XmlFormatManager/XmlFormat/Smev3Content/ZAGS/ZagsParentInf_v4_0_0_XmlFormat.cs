/*
 * Handles a PARENTINFResponse root. Processing passes the info type to the base class,
 * deserializes the element into the typed response, and hands that object to ZagsInfResponseSave,
 * which is inherited from ZagsInf_XmlFormat. This file does no mapping or database work of its
 * own.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsParentInf.v4_0_0.ZagsParentInf_v4_0_0;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    public class ZagsParentInf_v4_0_0_XmlFormat : ZagsInf_XmlFormat
    {
        public ZagsParentInf_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsZagsParentInf_v4_0_0(XmlElement element)
        {
            // Both the local name and the versioned namespace must match. The same local name
            // under any other namespace returns false.
            return element.LocalName == "PARENTINFResponse" && element.NamespaceURI == "urn://x-artefacts-zags-parentinf/root/112-56/4.0.0";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.ZagsParentInfV4_0_0);

            // Deserialization happens after the info type call, so a body that fails to
            // deserialize throws only after that call has already run.
            var response = Serializer.DeserializeFromXmlElement<PARENTINFResponse>(Element);

            ZagsInfResponseSave(response);

            return XmlProcessingResult.Successful;
        }
    }
}
