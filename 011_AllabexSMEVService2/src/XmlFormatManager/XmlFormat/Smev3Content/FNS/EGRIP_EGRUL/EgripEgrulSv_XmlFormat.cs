/*
 * Handles FNS EGRIP/EGRUL information responses in six variants: three for individual
 * entrepreneurs and three for legal entities. ProcessingAsync picks the message type from the root
 * element's namespace, records it through Smev3SetInfoTypeAsync, and then passes the type, the raw
 * element and the incoming link to the inherited ResponseSaveAsync. GetRespData overrides the base
 * member. It maps the same type to a concrete response class, deserializes the element into that
 * class, and returns the request id. A namespace or type that is not in one of the two tables
 * throws instead of falling back.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Serialization;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL
{
    using XML = Allabex.SMEV.XML.Data.XML.Smev3.FNS;

    public class EgripEgrulSv_XmlFormat : EgripEgrul_XmlFormat
    {
        public EgripEgrulSv_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            var infoType = GetInfoType(Element);
            await Smev3SetInfoTypeAsync(infoType, cancellationToken).ConfigureAwait(false);

            // The processing context's Link must be an integer string, because int.Parse throws on
            // anything else. The element itself is passed on, not a deserialized object.
            await ResponseSaveAsync(linkInResp: int.Parse(DocumentProcessing.ProcessingContext.Link), infoType, Element,
                                     cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        private static Smev3InfoType GetInfoType(XmlElement element)
        {
            // Namespace keys are matched ignoring case. The table is rebuilt on each call.
            var types = new Dictionary<string, Smev3InfoType>(StringComparer.OrdinalIgnoreCase)
            {
                { "urn://x-artefacts-fns-ogrsvegrip/root/312-88/4.0.0", Smev3InfoType.FNS_EGRIP_OGRSVEGRIP },
                { "urn://x-artefacts-fns-otsvegrip/root/312-86/4.0.0", Smev3InfoType.FNS_EGRIP_OTSVEGRIP },
                { "urn://x-artefacts-fns-zaksvegrip/root/312-90/4.0.0", Smev3InfoType.FNS_EGRIP_ZAKSVEGRIP },

                { "urn://x-artefacts-fns-ogrsvegrul/root/312-81/4.0.0", Smev3InfoType.FNS_EGRUL_OGRSVEGRUL },
                { "urn://x-artefacts-fns-otsvegrul/root/312-79/4.0.0", Smev3InfoType.FNS_EGRUL_OTSVEGRUL },
                { "urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0", Smev3InfoType.FNS_EGRUL_ZAKSVEGRUL },
            };

            // A namespace that is not listed, such as the same service with a version other than
            // 4.0.0, throws NotSupportedException.
            if (types.TryGetValue(element.NamespaceURI, out var type)) { return type; } else { throw new NotSupportedException($"Неподдерживаемое пространство имен {element.NamespaceURI}."); }
        }

        protected override EgripEgrul_XmlFormat.EgripEgrulRespData GetRespData(Smev3InfoType infoType, XmlElement element)
        {
            var obj = GetResponseObject(infoType, element);

            // Only the request id is carried over. The second member of the result is always null
            // for these responses.
            return new(obj.ИдЗапрос, null);
        }

        private static XML.ISvEgripEgrulResponse GetResponseObject(Smev3InfoType infoType, XmlElement element)
        {
            var type = GetResponseType(infoType);

            // The target type is chosen at runtime. Each mapped type has to implement
            // ISvEgripEgrulResponse, or the cast on the next line throws InvalidCastException.
            var obj = Serializer.DeserializeFromXmlElement(element, type);
            return (XML.ISvEgripEgrulResponse)obj;
        }

        private static Type GetResponseType(Smev3InfoType infoType)
        {
            var types = new Dictionary<Smev3InfoType, Type>
            {
                { Smev3InfoType.FNS_EGRIP_OGRSVEGRIP, typeof(XML.EGRIP.Ogrsvegrip.v4_0_0.FnsOgrsvegrip_4_0_0.OGRSVEGRIPResponse)},
                { Smev3InfoType.FNS_EGRIP_OTSVEGRIP, typeof(XML.EGRIP.Otsvegrip.v4_0_0.FnsOtsvegrip_4_0_0.OTSVEGRIPResponse) },
                { Smev3InfoType.FNS_EGRIP_ZAKSVEGRIP, typeof(XML.EGRIP.Zaksvegrip.v4_0_0.FnsZaksvegrip_4_0_0.ZAKSVEGRIPResponse) },

                { Smev3InfoType.FNS_EGRUL_OGRSVEGRUL, typeof(XML.EGRUL.Ogrsvegrul.v4_0_0.FnsOgrsvegrul_4_0_0.OGRSVEGRULResponse) },
                { Smev3InfoType.FNS_EGRUL_OTSVEGRUL, typeof(XML.EGRUL.Otsvegrul.v4_0_0.FnsOtsvegrul_4_0_0.OTSVEGRULResponse) },
                { Smev3InfoType.FNS_EGRUL_ZAKSVEGRUL, typeof(XML.EGRUL.Zaksvegrul.v4_0_0.FnsZaksvegrul_4_0_0.ZAKRSVEGRULResponse) },
            };

            if (types.TryGetValue(infoType, out var type)) { return type; } else { throw new Exception($"Некорректный тип \"{infoType}\"."); }
        }
    }
}
