/*
 * Builds, recognizes and parses SOAP 1.1 and 1.2 envelopes and faults, and sends a SOAP request
 * through an injected HTTP client. The version comes from the namespace URI of an element
 * (IsSoapNamespace, GetSoapVersion). BySoapVersion and DeserializeBySoapVersion then pick the
 * version-specific serializable Envelope, Body and Fault types. Building goes from a body element
 * to a version Body and Envelope, then to an XmlElement and optionally a string. Parsing goes from
 * a string to an XmlDocument, checks the root is an envelope, deserializes it, and takes faults
 * from the body children. SoapRequestAsync is the only instance method; it sets up the shared
 * client for one service, attaches a completion handler, and detaches it in finally.
 */
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.WS.SOAP.XML.Soap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Soap_v1_1 = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_1;
using Soap_v1_2 = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_2;
using Body = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_1.Body;
using Envelope = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_1.Envelope;
using Fault = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_1.Fault;
using Body_v1_2 = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_2.Body;
using Envelope_v1_2 = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_2.Envelope;
using Fault_v1_2 = Allabex.SMEV.XML.WS.SOAP.XML.Soap_v1_2.Fault;

namespace Allabex.SMEV.WS.SOAP
{
    public class SoapHelper
    {
        #region [Fields]
        /// <summary>
        /// Each SoapRequestAsync call reinitializes this client and assigns its RequestCompleted
        /// handler, so the client carries per-request state between those steps.
        /// </summary>
        private readonly SoapHttpClient m_soapHttpClient;
        #endregion [Fields]

        #region [Constructors]
        public SoapHelper(SoapHttpClient soapHttpClient)
        {

            m_soapHttpClient = soapHttpClient;
        }
        #endregion [Constructors]

        #region [Static]        

        public static bool IsSoapString(string soapString)
        {
            if (soapString is null) return false;
            // The string must parse as XML and its root must be in one of the three SOAP envelope
            // namespaces; the root's local name is not checked, so any root element in a SOAP
            // namespace passes. A failed parse short-circuits before document is touched.
            bool ret = soapString.IsXmlString(out var document) && IsSoapNamespace(document.DocumentElement?.NamespaceURI);
            return ret;
        }

        public static XmlElement GetSoapEnvelopeElement(SoapVersion soapVersion, XmlElement bodyElement, System.Text.Encoding encoding)
        {
            // Uses the same version dispatch as GetSoapEnvelope but returns the element instead of
            // serializing it.
            XmlElement res = BySoapVersion(soapVersion, () => GetSoapEnvelope_v1_1(bodyElement), () => GetSoapEnvelope_v1_2(bodyElement));
            return res;
        }
        public static string GetSoapEnvelope(SoapVersion soapVersion, XmlElement bodyElement)
        {
            // Passes a null encoding on, so the choice of encoding is left to
            // SerializeToXmlString.
            return GetSoapEnvelope(soapVersion, bodyElement, null);
        }
        public static string GetSoapEnvelope(SoapVersion soapVersion, XmlElement bodyElement, System.Text.Encoding encoding)
        {
            // An unsupported version throws NotSupportedException from BySoapVersion before any
            // serialization happens.
            XmlElement el = BySoapVersion(soapVersion, () => GetSoapEnvelope_v1_1(bodyElement), () => GetSoapEnvelope_v1_2(bodyElement));
            string xmlString = el.SerializeToXmlString(encoding);
            return xmlString;
        }
        private static XmlElement GetSoapEnvelope_v1_1(XmlElement bodyElement)
        {
            // The caller's element becomes the only child of the SOAP 1.1 Body.
            Body body = new Body() { Any = new List<XmlElement>() { bodyElement } };
            Envelope envelope = new Envelope() { Body = body };
            var ns = new XmlSerializerNamespaces();
            // Registers the namespace mapping held in Soap_v1_1.QualifiedName for the serialized
            // envelope.
            ns.Add(Soap_v1_1.QualifiedName);
            XmlElement el = envelope.SerializeToXmlElement(ns);           
            return el;
        }
        private static XmlElement GetSoapEnvelope_v1_2(XmlElement bodyElement)
        {
            // Same construction as the 1.1 builder, but with the SOAP 1.2 types and namespace
            // mapping.
            Body_v1_2 body = new Body_v1_2() { Any = new List<XmlElement>() { bodyElement } };
            Envelope_v1_2 envelope = new Envelope_v1_2() { Body = body };
            var ns = new XmlSerializerNamespaces();
            ns.Add(Soap_v1_2.QualifiedName);
            XmlElement el = envelope.SerializeToXmlElement(ns);
            return el;
        }

        /// <summary>
        /// Выбор действия по версии SOAP
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public static T BySoapVersion<T>(SoapVersion soapVersion, Func<T> func_v_1_1, Func<T> func_v_1_2)
        {
            // Only the delegate for the matching version is invoked, so the other may be costly or
            // even throw. Any value other than V_1_1 or V_1_2 throws NotSupportedException.
            switch (soapVersion)
            {
                case SoapVersion.V_1_1:
                    return func_v_1_1();

                case SoapVersion.V_1_2:
                    return func_v_1_2();

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Выбор действия по версии SOAP
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public static void BySoapVersion(SoapVersion soapVersion, Action action_v_1_1, Action action_v_1_2)
        {
            // Same dispatch as the generic overload, for callers that need no result.
            switch (soapVersion)
            {
                case SoapVersion.V_1_1:
                    action_v_1_1();
                    break;

                case SoapVersion.V_1_2:
                    action_v_1_2();
                    break;

                default:
                    throw new NotSupportedException();
            }
        }
        public static bool IsSoapNamespace(string ns)
        {
            return IsSoapNamespace(ns, out _);
        }
        public static bool IsSoapNamespace(string ns, out SoapVersion soapVersion)
        {
            // Matching is exact and case-sensitive. Both the 2001/06 and the 2003/05 URIs map to
            // SOAP 1.2. A null ns falls to the default branch.
            switch (ns)
            {
                case "http://schemas.xmlsoap.org/soap/envelope/":
                    {
                        soapVersion = SoapVersion.V_1_1;
                        return true;
                    }
                case "http://www.w3.org/2001/06/soap-envelope":
                case "http://www.w3.org/2003/05/soap-envelope":
                    {
                        soapVersion = SoapVersion.V_1_2;
                        return true;
                    }
                default:
                    {
                        // The out parameter must be assigned, so a non-SOAP namespace still
                        // reports V_1_1; callers must check the return value, not the version.
                        soapVersion = SoapVersion.V_1_1;
                        return false;
                    }
            }
        }
        public static SoapVersion GetSoapVersion(XmlElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            // Uses the same URI table as IsSoapNamespace, but an unknown namespace throws instead
            // of defaulting. The message names the element and its namespace.
            switch (element.NamespaceURI)
            {
                case "http://schemas.xmlsoap.org/soap/envelope/":
                    {
                        return SoapVersion.V_1_1;
                    }
                case "http://www.w3.org/2001/06/soap-envelope":
                case "http://www.w3.org/2003/05/soap-envelope":
                    {
                        return SoapVersion.V_1_2;
                    }
                default:
                    {
                        string msg = $"Не удалось определить версию SOAP. Элемент: \"{element.LocalName}\", Пространство имен: \"{element.NamespaceURI}\"";
                        throw new Exception(msg);
                    }
            }
        }

        public static SoapEnvelope GetSoapEnvelope(SoapResponse response)
        {
            // The detected version is discarded. The result is null when the response root is not
            // a SOAP Envelope.
            return GetSoapEnvelope(response.ResponseString, out _);
        }

        public static SoapEnvelope GetSoapEnvelope(string xmlString, out SoapVersion soapVersion)
        {
            // PreserveWhitespace keeps whitespace text nodes as loaded. LoadXml throws
            // XmlException on malformed input.
            var document = new XmlDocument() { PreserveWhitespace = true };
            document.LoadXml(xmlString);
            SoapEnvelope ret = GetSoapEnvelope(document.DocumentElement, out soapVersion);
            return ret;
        }
        public static SoapEnvelope GetSoapEnvelope(XmlElement element, out SoapVersion soapVersion)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            var isSoapEnvelope = IsSoapEnvelope(element, out soapVersion);
            // A non-envelope gives null rather than an exception. soapVersion is then not
            // reliable: a SOAP 1.2 Body element reports V_1_2 but returns false.
            if (!isSoapEnvelope) return null;
            var envelope = BySoapVersion<SoapEnvelope>(soapVersion,
                () => element.DeserializeFromXmlElement<Envelope>(),
                () => element.DeserializeFromXmlElement<Envelope_v1_2>());
            return envelope;
        }
        public static bool IsSoapEnvelope(XmlElement element, out SoapVersion soapVersion)
        {
            bool ret = IsSoapElement("Envelope", element, out soapVersion);
            return ret;
        }

        public static List<SoapFault> GetSoapFaults(SoapEnvelope envelope)
        {
            // A null envelope, Body or Any yields null rather than an empty list. Children that
            // are not faults map to null and are filtered out, so a body of [Fault, Data] gives a
            // one-item list.
            List<SoapFault> ret = envelope?.Body?.Any?.Select(GetSoapFault)?.Where(fault => fault != null).ToList();
            return ret;
        }
        public static SoapFault GetSoapFault(XmlElement element)
        {
            var isSoapFault = IsSoapFault(element, out var soapVersion);
            if (!isSoapFault) return null;
            // Declares the element's own prefix and namespace on the element itself, so the
            // mapping stays available when the element is deserialized apart from its envelope.
            // This modifies the caller's element in place.
            element.SetAttribute("xmlns:" + element.Prefix, element.NamespaceURI);
            var fault = BySoapVersion<SoapFault>(soapVersion,
                () => element.DeserializeFromXmlElement<Fault>(),
                () => element.DeserializeFromXmlElement<Fault_v1_2>());
            return fault;
        }
        public static bool IsSoapFault(XmlElement element, out SoapVersion soapVersion)
        {
            bool ret = IsSoapElement("Fault", element, out soapVersion);
            return ret;
        }

        public static List<XmlElement> GetSoapBody(XmlElement soapElement, out SoapVersion soapVersion)
        {
            // Throws on an unknown namespace. It does not check that soapElement is an Envelope
            // before deserializing it as one.
            soapVersion = GetSoapVersion(soapElement);
            List<XmlElement> body = new List<XmlElement>();            
            // Both lambdas are identical in text, but each binds to a different envelope type that
            // exposes Body.Any. The result lists the deserialized body children in order.
            DeserializeBySoapVersion<Envelope, Envelope_v1_2>(soapVersion, soapElement,
                            envelope => body.AddRange(envelope.Body.Any),
                            envelope => body.AddRange(envelope.Body.Any));            
            return body;
        }
        private static bool IsSoapElement(string elementName, XmlElement element, out SoapVersion soapVersion)
        {
            if (string.IsNullOrWhiteSpace(elementName)) throw new ArgumentNullException(nameof(elementName));
            if (element == null) throw new ArgumentNullException(nameof(element));
            // The local name is compared ignoring case, while the namespace must match exactly, so
            // "fault" in the SOAP 1.1 namespace also counts.
            var isElement = elementName.Equals(element.LocalName, StringComparison.OrdinalIgnoreCase);
            var isSoap = IsSoapNamespace(element.NamespaceURI, out soapVersion);
            bool ret = isElement && isSoap;
            return ret;
        }

        public static void DeserializeBySoapVersion<T11, T12>(SoapVersion version, XmlElement element,
            Action<T11> action11,
            Action<T12> action12)
        {
            // All arguments are checked before dispatch, so a null delegate throws even if its
            // version would not be chosen.
            if (element == null) throw new ArgumentNullException(nameof(element));
            if (action11 == null) throw new ArgumentNullException(nameof(action11));
            if (action12 == null) throw new ArgumentNullException(nameof(action12));

            // Only the type for the given version is deserialized. Unlike BySoapVersion, the
            // exception message names the unsupported version.
            switch (version)
            {
                case SoapVersion.V_1_1:
                    T11 t11 = element.DeserializeFromXmlElement<T11>();
                    action11(t11);
                    break;

                case SoapVersion.V_1_2:
                    T12 t12 = element.DeserializeFromXmlElement<T12>();
                    action12(t12);
                    break;

                default:
                    throw new NotSupportedException($"Версия SOAP '{version}' не поддерживается.");
            }
        }
        #endregion [Static]

        #region [Request]
        public async Task<string> SoapRequestAsync(string uri,
            SmevClientProxySettings proxySettings,
            bool useWSDLServiceLocation,
            string operationName,
            string soapEnvelope,
            SoapRequestCompletedHandler<SoapRequestInfo> requestCompleted,
            CancellationToken ct)
        {
            // Only null or empty values are rejected; whitespace-only strings pass through to the
            // client.
            if (string.IsNullOrEmpty(uri)) throw new ArgumentNullException(nameof(uri), $"Не указан адрес описания веб сервиса");
            if (string.IsNullOrEmpty(operationName)) throw new ArgumentNullException(nameof(operationName), $"Не указана операция веб сервиса");
            if (string.IsNullOrEmpty(soapEnvelope)) throw new ArgumentNullException(nameof(soapEnvelope), $"Не указано SOAP сообщение");
            try
            {
                var webService = new WebServiceUri(uri) { ProxySettings = proxySettings, UseWSDLServiceLocation = useWSDLServiceLocation };
                // The service is initialized before the handler is attached. A failure here throws
                // while RequestCompleted still holds its earlier value; finally then clears it.
                await m_soapHttpClient.InitWebServiceAsync(webService, ct).ConfigureAwait(false);
                m_soapHttpClient.RequestCompleted = requestCompleted;

                var request = new SoapRequest() { OperationName = operationName, SoapEnvelopeString = soapEnvelope };
                var response = await m_soapHttpClient.RequestAsync(request, ct).ConfigureAwait(false);
                // Called before the response string is returned, so any exception it throws
                // replaces the result.
                response.TryThrowException();
                return response.ResponseString;
            }
            finally
            {
                // Runs on success, failure and cancellation, so a later request on the shared
                // client never invokes this call's handler.
                m_soapHttpClient.RequestCompleted = null;
            }
        }
        #endregion [Request]
    }
}
