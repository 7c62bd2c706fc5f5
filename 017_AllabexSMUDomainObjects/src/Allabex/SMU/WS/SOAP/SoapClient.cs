using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using Allabex.SMU.WS.WS;

namespace Allabex.SMU.WS.SOAP
{
    /// <summary>
    /// SOAP client of one web service: reads the service description (WSDL) for the operations'
    /// SOAP actions and the service address, then sends requests to it.
    /// </summary>
    public class SoapClient
    {
        private const string NAMESPACE_WSDL = "http://schemas.xmlsoap.org/wsdl/";

        private readonly Dictionary<string, string> m_soapActions = new Dictionary<string, string>();

        public SoapClient(WebServiceUri uri)
        {
            WebServiceUri = uri ?? throw new ArgumentNullException(nameof(uri));
        }

        public WebServiceUri WebServiceUri { get; }

        /// <summary>
        /// The address the requests go to (soap:address of the service's port).
        /// </summary>
        public string ServiceLocation { get; private set; }

        /// <summary>
        /// Загружает описание сервиса: SOAP-действия операций и адрес сервиса.
        /// </summary>
        public void GetWebServiceInfo()
        {
            var document = WebServiceUri.LoadDescription();

            m_soapActions.Clear();
            foreach (XmlElement operation in document.GetElementsByTagName("operation", NAMESPACE_WSDL))
            {
                if (!(operation.ParentNode is XmlElement binding) || binding.LocalName != "binding") continue;
                foreach (XmlNode child in operation.ChildNodes)
                {
                    if (child is XmlElement soapOperation && soapOperation.LocalName == "operation")
                        m_soapActions[operation.GetAttribute("name")] = soapOperation.GetAttribute("soapAction");
                }
            }

            ServiceLocation = null;
            foreach (XmlElement port in document.GetElementsByTagName("port", NAMESPACE_WSDL))
            {
                foreach (XmlNode child in port.ChildNodes)
                {
                    if (child is XmlElement address && address.LocalName == "address")
                        ServiceLocation = address.GetAttribute("location");
                }
                if (ServiceLocation != null) break;
            }
        }

        /// <summary>
        /// Отправляет запрос операции сервиса; операция, которой нет в описании - ArgumentException.
        /// </summary>
        public SoapResponse Request(SoapRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (!m_soapActions.TryGetValue(request.OperationName ?? string.Empty, out var soapAction))
                throw new ArgumentException($"Операция '{request.OperationName}' не найдена в описании сервиса {WebServiceUri}.");

            var response = SoapHelper.SoapRequest(ServiceLocation ?? WebServiceUri.Uri.GetLeftPart(UriPartial.Path),
                WebServiceUri.Proxy, soapAction, request.SoapEnvelope, null);

            return new SoapResponse { Response = response };
        }
    }
}
