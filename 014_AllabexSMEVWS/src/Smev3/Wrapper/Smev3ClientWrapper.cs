/*
 * Runs the SMEV 3 operations against an Smev3Client. Each public Async method checks its request,
 * has the version's proxy build the body element, and hands it to RequestAsync, which signs it,
 * wraps it in a SOAP envelope and sends it. The proxy is picked anew from the client's
 * Smev3Version on each use. The node id goes into the body or into a NodeID HTTP header, never
 * both. The static methods check that a reply is SOAP with the expected body element, then
 * deserialize it through the matching proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.WS.Serialization;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.SMEV.XML.WS.SOAP.XML;
using Allabex.SMEV.XML.WS.SOAP.XML.Soap;
using V311 = Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_1.SmevTypes_v3_1_1;
using V312 = Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_2.SmevTypes_v3_1_2;
using V313 = Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_3.SmevTypes_v3_1_3;

namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// The SMEV 3 operations over an initialised Smev3Client, in the exchange version its WSDL
    /// names: each request is built from its wrapper, signed by the current signer (unless signing
    /// is off) in CallerInformationSystemSignature, put in a SOAP envelope (MTOM when attachments go
    /// by MTOM) and sent; the static methods read the replies back into wrappers.
    /// </summary>
    public class Smev3ClientWrapper
    {
        /// <summary>
        /// Name of the HTTP header carrying the node id when a request asks for it there.
        /// </summary>
        public const string NODE_ID_HEADER = "NodeID";

        private readonly Smev3Client m_client;

        public Smev3ClientWrapper(Smev3Client client)
        {
            // The client is required; every operation and the version come from it.
            m_client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public Smev3Version Smev3Version => m_client.Smev3Version;

        /// <summary>
        /// Built on each access, so the Create call and the namespace lookups in one request may
        /// use separate proxy objects of the same version.
        /// </summary>
        private ISmev3Proxy Proxy => GetProxy(Smev3Version);

        public static ISmev3Proxy GetProxy(Smev3Version version) =>
            Smev3Helper.BySmev3Version<ISmev3Proxy>(version, () => new Smev3Proxy_v3_1_1(), () => new Smev3Proxy_v3_1_2(), () => new Smev3Proxy_v3_1_3());

        public Task<Smev3Response> SendRequestAsync(Smev3SendRequestRequest request, CancellationToken ct)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // With NodeIdInHeader the body gets no node id and the same value is passed on as the
            // header; otherwise it is the other way round.
            var element = Proxy.CreateSendRequest(request, request.NodeIdInHeader ? null : request.NodeId);
            // SendRequest is signed under the consumer id set on SenderProvidedRequestData; MTOM
            // is chosen when any attachment uses it.
            return RequestAsync("SendRequest", element, request.Certificate, Smev3SignID.SIGNED_BY_CONSUMER, request.SigningDisabled,
                HasMtom(request.Attachments), request.NodeIdInHeader ? request.NodeId : null, ct);
        }

        public Task<Smev3Response> SendResponseAsync(Smev3SendResponseRequest request, CancellationToken ct)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            var element = Proxy.CreateSendResponse(request);
            // SendResponse sends no node id in either place and signs under the provider id.
            return RequestAsync("SendResponse", element, request.Certificate, Smev3SignID.SIGNED_BY_PROVIDER, request.SigningDisabled,
                HasMtom(request.Attachments), null, ct);
        }

        public Task<Smev3Response> GetRequestAsync(Smev3GetRequestRequest request, CancellationToken ct)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // The node id comes from the message filter, so without a filter none is sent at all.
            var nodeId = request.MessageFilter?.NodeID;
            var element = Proxy.CreateGetRequest(request, request.NodeIdInHeader ? null : nodeId);
            return RequestAsync("GetRequest", element, request.Certificate, Smev3SignID.SIGNED_BY_CALLER, request.SigningDisabled,
                false, request.NodeIdInHeader ? nodeId : null, ct);
        }

        public Task<Smev3Response> GetResponseAsync(Smev3GetResponseRequest request, CancellationToken ct)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            var nodeId = request.MessageFilter?.NodeID;
            var element = Proxy.CreateGetResponse(request, request.NodeIdInHeader ? null : nodeId);
            return RequestAsync("GetResponse", element, request.Certificate, Smev3SignID.SIGNED_BY_CALLER, request.SigningDisabled,
                false, request.NodeIdInHeader ? nodeId : null, ct);
        }

        public Task<Smev3Response> GetStatusAsync(Smev3GetStatusRequest request, CancellationToken ct)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            var element = Proxy.CreateGetStatus(request);
            // GetStatus and Ack carry no node id and no attachments, so they never use MTOM or the
            // header.
            return RequestAsync("GetStatus", element, request.Certificate, Smev3SignID.SIGNED_BY_CALLER, request.SigningDisabled, false, null, ct);
        }

        public Task<Smev3Response> AckAsync(Smev3AckRequest request, CancellationToken ct)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            var element = Proxy.CreateAck(request);
            return RequestAsync("Ack", element, request.Certificate, Smev3SignID.SIGNED_BY_CALLER, request.SigningDisabled, false, null, ct);
        }

        private static bool HasMtom(List<Smev3SendAttachment> attachments) =>
            attachments != null && attachments.Any(attachment => attachment.TransportType == Smev3TransportType.MTOM);

        private async Task<Smev3Response> RequestAsync(string operationName, XmlElement element, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate,
            string signId, bool signingDisabled, bool mtom, string nodeIdHeader, CancellationToken ct)
        {
            // Signing comes before wrapping and before the MTOM step, so the signature is computed
            // over the element with its base64 text still in place.
            if (!signingDisabled)
                Sign(element, certificate, signId, Proxy.TypesNamespace);

            // The client supplies the SOAP operation name and SOAP version for the named
            // operation.
            var operationInfo = m_client.GetOperationInfo(operationName, null);
            var request = new SoapRequest { OperationName = operationInfo.OperationName, SoapVersion = operationInfo.SoapVersion };
            // The header dictionary is created only when there is a node id to send; otherwise
            // HttpHeaders is left untouched.
            if (nodeIdHeader != null)
                request.HttpHeaders = new Dictionary<string, string> { { NODE_ID_HEADER, nodeIdHeader } };

            if (mtom)
            {
                // The Content elements of the basic namespace hold attachment data; their text is
                // swapped for MTOM content nodes before serializing.
                var contents = element.GetElementsByTagName("Content", Proxy.BasicNamespace);
                XmlMtomContent.ReplaceChildTextNodesToMtomContentNodes(contents);
                request.Mtom = true;
                // The MTOM envelope comes back as bytes with its own multipart content type, which
                // the request must carry alongside them.
                request.SoapEnvelope = GetMtomEnvelope(operationInfo.SoapVersion, element, request.Encoding, out var mtomContentType);
                request.MtomContentType = mtomContentType;
            }
            else
            {
                // Without MTOM the envelope is built as a string in the request's encoding.
                request.SoapEnvelopeString = SoapHelper.GetSoapEnvelope(operationInfo.SoapVersion, element, request.Encoding);
            }

            return await m_client.RequestAsync(request, operationInfo, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Signs the element with the given Id in the message and adds the signature as the last
        /// child, CallerInformationSystemSignature.
        /// </summary>
        private static void Sign(XmlElement element, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, string signId, string typesNamespace)
        {
            // A certificate is needed only when signing is on; with signing disabled, Sign is
            // never reached.
            if (certificate == null) throw new ArgumentNullException(nameof(certificate), "Не указан сертификат для подписи сообщения СМЭВ 3.");

            // The signer is read from Smev3SignerManager at each call, so the one in place when
            // the request is sent is used.
            var signature = Smev3SignerManager.Signer.ComputeSmev3Signature(element, certificate, signId);
            var document = element.OwnerDocument;
            // The holder takes the body element's prefix and the types namespace and is appended
            // last, after the signed block.
            var holder = document.CreateElement(element.Prefix, "CallerInformationSystemSignature", typesNamespace);
            // ImportNode copies the signature into the body's document, since the signer's node
            // may belong to another document.
            holder.AppendChild(document.ImportNode(signature, true));
            element.AppendChild(holder);
        }

        private static byte[] GetMtomEnvelope(SoapVersion soapVersion, XmlElement element, System.Text.Encoding encoding, out string mtomContentType)
        {
            var namespaces = new XmlSerializerNamespaces();
            string contentType = null;
            // Both branches differ only in the SOAP namespace and envelope types; contentType is
            // set inside the chosen lambda and handed out afterwards.
            var envelope = SoapHelper.BySoapVersion(soapVersion,
                () =>
                {
                    namespaces.Add("soap", Soap_v1_1.NAMESPACE);
                    return new Soap_v1_1.Envelope { Body = new Soap_v1_1.Body { Any = new List<XmlElement> { element } } }
                        .SerializeToMtom(namespaces, soapVersion, encoding, false, out contentType);
                },
                () =>
                {
                    namespaces.Add("soap", Soap_v1_2.NAMESPACE);
                    return new Soap_v1_2.Envelope { Body = new Soap_v1_2.Body { Any = new List<XmlElement> { element } } }
                        .SerializeToMtom(namespaces, soapVersion, encoding, false, out contentType);
                });
            mtomContentType = contentType;
            return envelope;
        }

        /// <summary>
        /// The request of a GetRequest reply; null when the reply is not SOAP, holds a fault or
        /// another message, or the queue was empty.
        /// </summary>
        public static Smev3GetRequestResponse GetRequestResponse(Smev3Response response)
        {
            // Only a SOAP reply whose first body element is GetRequestResponse is read. It is then
            // deserialized by Smev3Helper into one of the three versions' types and converted by
            // that version's proxy.
            var body = GetBodyElement(response, "GetRequestResponse");
            return body == null
                ? null
                : Smev3Helper.DeserializeBySmev3Version<V311.GetRequestResponse, V312.GetRequestResponse, V313.GetRequestResponse, Smev3GetRequestResponse>(body,
                    Smev3Proxy_v3_1_1.ToGetRequestResponse, Smev3Proxy_v3_1_2.ToGetRequestResponse, Smev3Proxy_v3_1_3.ToGetRequestResponse);
        }

        /// <summary>
        /// The response of a GetResponse reply; null as for GetRequestResponse.
        /// </summary>
        public static Smev3GetResponseResponse GetResponseResponse(Smev3Response response)
        {
            var body = GetBodyElement(response, "GetResponseResponse");
            return body == null
                ? null
                : Smev3Helper.DeserializeBySmev3Version<V311.GetResponseResponse, V312.GetResponseResponse, V313.GetResponseResponse, Smev3GetResponseResponse>(body,
                    Smev3Proxy_v3_1_1.ToGetResponseResponse, Smev3Proxy_v3_1_2.ToGetResponseResponse, Smev3Proxy_v3_1_3.ToGetResponseResponse);
        }

        /// <summary>
        /// The processing status of a GetStatus reply; null as for GetRequestResponse.
        /// </summary>
        public static Smev3GetResponseResponse GetStatusResponse(Smev3Response response)
        {
            var body = GetBodyElement(response, "GetStatusResponse");
            return body == null
                ? null
                : Smev3Helper.DeserializeBySmev3Version<V311.GetStatusResponse, V312.GetStatusResponse, V313.GetStatusResponse, Smev3GetResponseResponse>(body,
                    Smev3Proxy_v3_1_1.ToGetStatusResponse, Smev3Proxy_v3_1_2.ToGetStatusResponse, Smev3Proxy_v3_1_3.ToGetStatusResponse);
        }

        private static XmlElement GetBodyElement(Smev3Response response, string localName)
        {
            var responseString = response?.ResponseString;
            // A null response or a string that is not SOAP gives null before any parsing.
            if (!SoapHelper.IsSoapString(responseString))
                return null;

            var envelope = SoapHelper.GetSoapEnvelope(responseString, out _);
            // Only the first body child is checked; a SOAP fault or another operation's reply has
            // a different local name and gives null.
            var element = envelope?.Body?.Any?.FirstOrDefault();
            return element != null && element.LocalName == localName ? element : null;
        }
    }
}
