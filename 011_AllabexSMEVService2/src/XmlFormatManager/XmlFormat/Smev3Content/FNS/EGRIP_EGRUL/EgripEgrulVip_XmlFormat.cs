/*
 * Handles FNS extract responses for individual entrepreneurs and legal entities. ProcessingAsync
 * picks an info type from the element's namespace, records it, and then saves the response through
 * the base class, which calls back into GetRespData here. That method deserializes the element
 * into the versioned response class mapped to the info type. It then pulls out the document id and
 * result code, either from an ordinary response or from a 406 response.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS;
using Allabex.SMEV.XML.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL
{
    using XML = Allabex.SMEV.XML.Data.XML;

    public class EgripEgrulVip_XmlFormat : EgripEgrul_XmlFormat
    {
        public EgripEgrulVip_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {

        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Resolving the info type first means an unknown namespace fails before anything is
            // stored.
            Smev3InfoType infoType = GetInfoType(Element);

            await Smev3SetInfoTypeAsync(infoType, cancellationToken).ConfigureAwait(false);

            // The processing context link must be an integer string, because int.Parse throws
            // otherwise.
            await ResponseSaveAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), infoType, Element, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }

        private static Smev3InfoType GetInfoType(XmlElement element)
        {
            // Namespace matching ignores case, and each namespace maps to one info type. For
            // example, the vipul 4.0.6 namespace gives FnsEgrul240731RequestResponse, and any
            // namespace missing from this table throws NotSupportedException.
            Dictionary<string, Smev3InfoType> namespaceInfoTypes = new(StringComparer.OrdinalIgnoreCase)
            {
                {"urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.2", Smev3InfoType.FnsEgripIp220522RequestResponse},
                {"urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.5", Smev3InfoType.FnsEgripIp231130RequestResponse},
                {"urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.6", Smev3InfoType.FnsEgripIp240731RequestResponse},
                {"urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.2", Smev3InfoType.FnsEgrul220522RequestResponse},
                {"urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.6", Smev3InfoType.FnsEgrul240731RequestResponse}
            };

            if (namespaceInfoTypes.TryGetValue(element.NamespaceURI, out Smev3InfoType infoType))
                return infoType;

            throw new NotSupportedException($"Неподдерживаемое пространство имен {element.NamespaceURI}.");
        }

        protected override EgripEgrulRespData GetRespData(Smev3InfoType infoType, XmlElement element)
        {
            object oResponse = GetResponseObject(infoType, element);

            // Ordinary responses are tried first. Anything that is neither kind throws, naming the
            // actual runtime type.
            if (oResponse is IEgripEgrulResponse response)
            {
                return GetRespData(response);
            }
            else if (oResponse is IEgripEgrul406Response response406)
            {
                return GetResp406Data(response406);
            }
            else
                throw new Exception($"Некорректный тип ответа \"{oResponse.GetType()}\".");
        }

        private static object GetResponseObject(Smev3InfoType infoType, XmlElement element)
        {
            Type type = GetResponseType(infoType);

            object response = Serializer.DeserializeFromXmlElement(element, type);

            return response;
        }

        private static Type GetResponseType(Smev3InfoType infoType)
        {
            // Must stay in step with the namespace table in GetInfoType, because an info type
            // produced there but absent here makes GetRespData throw.
            Dictionary<Smev3InfoType, Type> typesDic = new()
            {
                { Smev3InfoType.FnsEgripIp220522RequestResponse, typeof(XML.Smev3.FNS.EGRIP.Vipip.v4_0_2.VipIP_v4_0_2.FNSVipIPResponse) },
                { Smev3InfoType.FnsEgripIp231130RequestResponse, typeof(XML.Smev3.FNS.EGRIP.Vipip.v4_0_5.VipIP_v4_0_5.FNSVipIPResponse) },
                { Smev3InfoType.FnsEgripIp240731RequestResponse, typeof(XML.Smev3.FNS.EGRIP.Vipip.v4_0_6.VipIP_v4_0_6.FNSVipIPResponse) },

                { Smev3InfoType.FnsEgrul220522RequestResponse, typeof(XML.Smev3.FNS.EGRUL.Vipul.v4_0_2.VipUL_v4_0_2.FNSVipULResponse) },
                { Smev3InfoType.FnsEgrul240731RequestResponse, typeof(XML.Smev3.FNS.EGRUL.Vipul.v4_0_6.VipUL_v4_0_6.FNSVipULResponse) },
            };

            if (typesDic.TryGetValue(infoType, out Type? type))
                return type;

            throw new Exception($"Некорректный тип \"{infoType}\".");
        }

        private static EgripEgrulRespData GetRespData(IEgripEgrulResponse response)
        {
            // The result code is taken only when Item holds a string; any other kind of item gives
            // a null code.
            string resultCode = response.Item as string;
            return new EgripEgrulRespData(response.ИдДок, resultCode);
        }

        private static EgripEgrulRespData GetResp406Data(IEgripEgrul406Response response)
        {
            // A 406 response carries mixed Items. The first string among them is the code, or null
            // if there is none.
            string resultCode = (string)response.Items.FirstOrDefault(o => o is string);
            return new EgripEgrulRespData(response.ИдДок, resultCode);
        }
    }
}
