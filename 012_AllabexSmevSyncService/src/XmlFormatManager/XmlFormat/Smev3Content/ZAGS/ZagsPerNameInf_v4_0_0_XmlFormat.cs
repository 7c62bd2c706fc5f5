/*
 * Handles a PERNAMEINFResponse root. Processing passes its info type to the base class,
 * deserializes the element into the typed response, and gives the result to ZagsInfResponseSave,
 * which is inherited from ZagsInf_XmlFormat. The saving logic lives in that inherited method.
 */
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsPerNameInf.v4_0_0.ZagsPerNameInf_v4_0_0;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    public class ZagsPerNameInf_v4_0_0_XmlFormat : ZagsInf_XmlFormat
    {
        public ZagsPerNameInf_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsZagsPerNameInf_v4_0_0(XmlElement element)
        {
            // Recognition needs an exact, case-sensitive match of both the local name and the
            // namespace, which includes the version.
            return element.LocalName == "PERNAMEINFResponse" && element.NamespaceURI == "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.ZagsPerNameInfV4_0_0);

            // If the body does not fit PERNAMEINFResponse, the exception is thrown here, after the
            // info type call has already run.
            var response = Serializer.DeserializeFromXmlElement<PERNAMEINFResponse>(Element);

            ZagsInfResponseSave(response);

            return XmlProcessingResult.Successful;
        }
    }
}
