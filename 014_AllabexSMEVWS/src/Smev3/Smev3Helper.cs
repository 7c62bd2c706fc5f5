/*
 * Runs SMEV 3 service operations through one shared client and deserializes SMEV 3 XML by the
 * protocol version taken from the element's namespace. A request initializes the client's web
 * service from a URI, attaches a completion handler for that call only, passes a wrapper to the
 * caller's operation, then lets the response raise its own error. For deserialization, the
 * namespace yields a Smev3Version, which selects the nested types, the XSD strings and the
 * callback used on the result. The completion handler lives on the shared client, so every call
 * through this helper sets and clears the same property.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_1;
using Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_2;
using Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_3;
using Allabex.SMEV.XML.WS.SOAP.XML.Soap;

namespace Allabex.SMEV.WS.Smev3
{
    public class Smev3Helper
    {
        /// <summary>
        /// Kept for the helper's lifetime; each request re-initializes it and sets, then clears,
        /// its RequestCompleted handler.
        /// </summary>
        private readonly Smev3Client m_smev3Client;

        public Smev3Helper(Smev3Client smev3Client)
        {
            m_smev3Client = smev3Client;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty uri or a null operation, before the
        /// client is touched.
        /// </summary>
        public async Task<Smev3Response> Smev3RequestAsync(string uri, SmevClientProxySettings proxySettings, bool useWSDLServiceLocation, SoapRequestCompletedHandler<Smev3RequestInfo> requestCompleted, Func<Smev3ClientWrapper, Task<Smev3Response>> operationAsync, System.Threading.CancellationToken ct)
        {
            if (string.IsNullOrEmpty(uri)) throw new ArgumentNullException(nameof(uri), "Не указан адрес описания веб сервиса");
            if (operationAsync == null) throw new ArgumentNullException(nameof(operationAsync), "Не указана операция сервиса СМЭВ 3");
            try
            {
                WebServiceUri webService = new WebServiceUri(uri) { ProxySettings = proxySettings, UseWSDLServiceLocation = useWSDLServiceLocation };
                // Initialization finishes before the handler is set and the wrapper built, so the
                // operation runs against the service described at uri.
                await m_smev3Client.InitWebServiceAsync(webService, ct).ConfigureAwait(false);
                m_smev3Client.RequestCompleted = requestCompleted;
                Smev3ClientWrapper wrapper = new Smev3ClientWrapper(m_smev3Client);
                // If operationAsync returns null, the next line throws NullReferenceException, and
                // the finally block still runs.
                Smev3Response response = await operationAsync(wrapper);
                response.TryThrowException();
                return response;
            }
            finally
            {
                // Clearing in finally stops this call's handler from firing on later calls, even
                // when initialization or the operation throws.
                m_smev3Client.RequestCompleted = null;
            }
        }

        /// <summary>
        /// Only these exact namespace strings match; any other, including an empty namespace,
        /// throws a plain Exception. For example, an element in the ".../types/1.2" namespace gives
        /// V_1_2.
        /// </summary>
        public static Smev3Version GetSmev3Version(XmlElement element)
        {
            switch (element.NamespaceURI)
            {
                case "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.1":
                    return Smev3Version.V_1_1;
                case "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2":
                    return Smev3Version.V_1_2;
                case "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.3":
                    return Smev3Version.V_1_3;
                default:
                    throw new Exception($"Не удалось определить версию СМЭВ 3 по пространству имен {element.NamespaceURI}.");
            }
        }

        /// <summary>
        /// True when the envelope read from the response holds at least one SOAP fault.
        /// </summary>
        public static bool HasSoapFaults(SoapResponse response)
        {
            SoapEnvelope envelope = SoapHelper.GetSoapEnvelope(response);
            List<SoapFault> faults = SoapHelper.GetSoapFaults(envelope);
            return faults.Count != 0;
        }

        /// <summary>
        /// The version is read once, and types and XSDs are built for it. Only the matching lambda
        /// runs, so a 1.3 element is deserialized as T313 with the nested types of five schema
        /// classes, then handed to func313.
        /// </summary>
        public static TResult DeserializeBySmev3Version<T311, T312, T313, TResult>(XmlElement element, Func<T311, TResult> func311, Func<T312, TResult> func312, Func<T313, TResult> func313)
        {
            Smev3Version version = GetSmev3Version(element);
            Type[] extraTypes = GetExtraTypes(version);
            string[] xsds = GetXsds(version);
            return BySmev3Version(version, () => Deserialize(extraTypes, xsds, element, func311), () => Deserialize(extraTypes, xsds, element, func312), () => Deserialize(extraTypes, xsds, element, func313));
        }

        /// <summary>
        /// Only the chosen delegate is invoked; any other enum value throws NotSupportedException.
        /// </summary>
        public static T BySmev3Version<T>(Smev3Version version, Func<T> func311, Func<T> func312, Func<T> func313)
        {
            switch (version)
            {
                case Smev3Version.V_1_1:
                    return func311();
                case Smev3Version.V_1_2:
                    return func312();
                case Smev3Version.V_1_3:
                    return func313();
                default:
                    throw new NotSupportedException($"Версия СМЭВ 3 '{version}' не поддерживается.");
            }
        }

        /// <summary>
        /// Deserializes element as T with the given extra types and schemas, then returns func's
        /// projection of it.
        /// </summary>
        private static TResult Deserialize<T, TResult>(Type[] extraTypes, string[] xsds, XmlElement element, Func<T, TResult> func)
        {
            T item = Serializer.DeserializeFromXmlElement<T>(element, extraTypes, xsds);
            return func(item);
        }

        public static Type[] GetExtraTypes(Smev3Version version)
        {
            return BySmev3Version(version, GetExtraTypes311, GetExtraTypes312, GetExtraTypes313);
        }

        private static Type[] GetExtraTypes311()
        {
            // Parameterless GetNestedTypes returns only public nested types, here from the three
            // 1.1 schema classes.
            Type[] extraTypes = GetNestedTypes(typeof(SmevBasic_v3_1_1), typeof(SmevTypes_v3_1_1), typeof(SmevFaults_v3_1_1));
            return extraTypes;
        }

        private static Type[] GetExtraTypes312()
        {
            Type[] extraTypes = GetNestedTypes(typeof(SmevBasic_v3_1_2), typeof(SmevTypes_v3_1_2), typeof(SmevFaults_v3_1_2));
            return extraTypes;
        }

        private static Type[] GetExtraTypes313()
        {
            // The 1.3 set adds the directive and routing classes to the basic, types and faults
            // classes.
            Type[] extraTypes = GetNestedTypes(typeof(SmevBasic_v3_1_3), typeof(SmevTypes_v3_1_3), typeof(SmevFaults_v3_1_3), typeof(SmevDirective_v3_1_3), typeof(SmevRouting_v3_1_3));
            return extraTypes;
        }

        private static Type[] GetNestedTypes(params Type[] types)
        {
            // Flattens the nested types of every given class into one array; a null argument array
            // gives null.
            Type[] nestedTypes = types?.SelectMany(type => type.GetNestedTypes()).ToArray();
            return nestedTypes;
        }

        public static string[] GetXsds(Smev3Version version)
        {
            return BySmev3Version(version, GetXsds311, GetXsds312, GetXsds313);
        }

        private static string[] GetXsds311()
        {
            // Schemas are listed as basic, faults, types, an order that differs from the type
            // lists.
            return new string[] { SmevBasic_v3_1_1.XSD, SmevFaults_v3_1_1.XSD, SmevTypes_v3_1_1.XSD };
        }

        private static string[] GetXsds312()
        {
            return new string[] { SmevBasic_v3_1_2.XSD, SmevFaults_v3_1_2.XSD, SmevTypes_v3_1_2.XSD };
        }

        private static string[] GetXsds313()
        {
            // The 1.3 set adds the directive and routing schemas, matching GetExtraTypes313.
            return new string[] { SmevBasic_v3_1_3.XSD, SmevFaults_v3_1_3.XSD, SmevTypes_v3_1_3.XSD, SmevDirective_v3_1_3.XSD, SmevRouting_v3_1_3.XSD };
        }
    }
}
