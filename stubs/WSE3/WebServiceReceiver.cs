// Stands in for Microsoft WSE 3.0's Microsoft.Web.Services3.Messaging.WebServiceReceiver (not to be had):
// an IHttpHandler that serves one ASMX web service object over SOAP 1.1/1.2 (document/literal, wrapped
// parameters) without an .asmx file, and describes it as WSDL.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.Web.Services3.Messaging
{
    /// <summary>
    /// Serves one object's [WebMethod] methods over SOAP: ProcessRequest loads the envelope, picks
    /// the method by SOAPAction or else by the body element's message name, reads the wrapped
    /// parameters with an XmlSerializer in the service's namespace, invokes the method, and writes
    /// its result in an envelope of the request's SOAP version; any exception, including no
    /// matching method, becomes a soap:Server fault with status 500 that carries the inner
    /// exception's message; GetDescription builds the WSDL by reflecting the type.
    /// </summary>
    public abstract class WebServiceReceiver : IHttpHandler
    {
        private const string Soap11Namespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Soap12Namespace = "http://www.w3.org/2003/05/soap-envelope";

        private readonly object webService;
        private readonly string serviceNamespace;

        protected WebServiceReceiver(object webService)
        {
            if (webService == null)
                throw new ArgumentNullException("webService");

            this.webService = webService;
            var attribute = (WebServiceAttribute)Attribute.GetCustomAttribute(webService.GetType(), typeof(WebServiceAttribute));
            serviceNamespace = attribute != null ? attribute.Namespace : WebServiceAttribute.DefaultNamespace;
        }

        public virtual bool IsReusable
        {
            get { return false; }
        }

        public virtual void ProcessRequest(HttpContext context)
        {
            ProcessAspNetSoapRequest(context);
        }

        /// <summary>
        /// Reads the SOAP envelope, calls the web method the body element (or SOAPAction) names
        /// with the parameters it carries, and writes its result, or a SOAP fault, in an envelope
        /// of the same SOAP version.
        /// </summary>
        protected void ProcessAspNetSoapRequest(HttpContext context)
        {
            var request = context.Request;
            var response = context.Response;

            var document = new XmlDocument();
            document.Load(request.InputStream);
            string soapNamespace = document.DocumentElement.NamespaceURI;
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("soap", soapNamespace);
            var body = (XmlElement)document.SelectSingleNode("/soap:Envelope/soap:Body/*", namespaces);

            response.ContentType = (soapNamespace == Soap12Namespace ? "application/soap+xml" : "text/xml") + "; charset=utf-8";
            try
            {
                string action = (request.Headers["SOAPAction"] ?? "").Trim('"');
                MethodInfo method = FindMethod(action, body);

                var parameters = method.GetParameters();
                object[] args = new object[0];
                if (parameters.Length > 0)
                {
                    var requestMembers = parameters.Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType, XmlAttributes = new XmlAttributes(p) }).ToArray();
                    var requestSerializer = CreateSerializer(body.LocalName, requestMembers);
                    using (var reader = new XmlNodeReader(body))
                        args = (object[])requestSerializer.Deserialize(reader);
                }

                object result = method.Invoke(webService, args);

                var resultMembers = method.ReturnType == typeof(void)
                    ? new XmlReflectionMember[0]
                    : new[] { new XmlReflectionMember { MemberName = body.LocalName + "Result", MemberType = method.ReturnType, XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes) } };
                var resultSerializer = CreateSerializer(body.LocalName + "Response", resultMembers);
                WriteEnvelope(response, soapNamespace, writer => resultSerializer.Serialize(writer, resultMembers.Length == 0 ? new object[0] : new[] { result }));
            }
            catch (Exception error)
            {
                var fault = error is TargetInvocationException && error.InnerException != null ? error.InnerException : error;
                response.StatusCode = 500;
                WriteEnvelope(response, soapNamespace, writer =>
                {
                    writer.WriteStartElement("soap", "Fault", soapNamespace);
                    writer.WriteElementString("faultcode", "soap:Server");
                    writer.WriteElementString("faultstring", fault.Message);
                    writer.WriteEndElement();
                });
            }
        }

        /// <summary>
        /// Requests that are not SOAP are refused.
        /// </summary>
        protected void ProcessAspNetNonSoapRequest(HttpContext context)
        {
            context.Response.StatusCode = 415;
            context.Response.ContentType = "text/plain";
            context.Response.Write("Сервис принимает только запросы SOAP.");
        }

        /// <summary>
        /// The WSDL of the web service, with its endpoint at the given address.
        /// </summary>
        protected ServiceDescription GetDescription(Uri serviceUrl)
        {
            var reflector = new ServiceDescriptionReflector();
            reflector.Reflect(webService.GetType(), serviceUrl.ToString());
            return reflector.ServiceDescriptions[0];
        }

        private MethodInfo FindMethod(string action, XmlElement body)
        {
            var methods = webService.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.IsDefined(typeof(WebMethodAttribute), true)).ToList();

            MethodInfo method = methods.FirstOrDefault(m =>
            {
                var soapMethod = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(m, typeof(SoapDocumentMethodAttribute));
                return soapMethod != null && action.Length > 0 && soapMethod.Action == action;
            });
            if (method == null && body != null)
                method = methods.FirstOrDefault(m => GetMessageName(m) == body.LocalName);
            if (method == null)
                throw new InvalidOperationException(string.Format("Метод веб-сервиса для действия \"{0}\" не найден.", action));
            return method;
        }

        private static string GetMessageName(MethodInfo method)
        {
            var webMethod = (WebMethodAttribute)Attribute.GetCustomAttribute(method, typeof(WebMethodAttribute));
            return string.IsNullOrEmpty(webMethod.MessageName) ? method.Name : webMethod.MessageName;
        }

        private XmlSerializer CreateSerializer(string elementName, XmlReflectionMember[] members)
        {
            var mapping = new XmlReflectionImporter().ImportMembersMapping(elementName, serviceNamespace, members, true);
            return XmlSerializer.FromMappings(new XmlMapping[] { mapping })[0];
        }

        private static void WriteEnvelope(HttpResponse response, string soapNamespace, Action<XmlWriter> writeBody)
        {
            using (var writer = XmlWriter.Create(response.OutputStream, new XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", soapNamespace);
                writer.WriteStartElement("soap", "Body", soapNamespace);
                writeBody(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
