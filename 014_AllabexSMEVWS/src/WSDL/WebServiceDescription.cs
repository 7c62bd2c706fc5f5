using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1;

#pragma warning disable 1591

namespace Allabex.SMEV.WS.WSDL
{
    /// <summary>
    /// Класс описывает описание веб-службы (содержимое файла WSDL).
    /// </summary>
    public class WebServiceDescription
    {
        /// <summary>
        /// Holds the raw WSDL text exactly as passed to the constructor; it is never null or empty.
        /// </summary>
        public string WSDLString { get; }

        /// <summary>
        /// Определение WSDL-документа.
        /// </summary>
        public tDefinitions WSDL { get; private set; }

        /// <summary>
        /// Пространство имен описываемого сервиса.
        /// </summary>
        public string TargetNamespace { get; private set; }

        /// <summary>
        /// Набор сервисов веб-службы (тег &lt;wsdl:service/&gt;).
        /// </summary>
        public ReadOnlyCollection<Service> Services { get; private set; }

        /// <summary>
        /// Набор сообщений, описывающих типы связываний с SOAP-сообщениями.
        /// </summary>
        public ReadOnlyCollection<Binding> Bindings { get; private set; }

        /// <summary>
        /// Создает экземпляр объекта класса <see cref="WebServiceDescription"/>.
        /// </summary>
        /// <param name="wsdl">Содержимое файла WSDL.</param>
        public WebServiceDescription(string wsdl)
        {
            // Both null and the empty string are rejected with ArgumentNullException.
            // Whitespace-only or malformed XML passes this check and fails later inside
            // deserialization.
            if (string.IsNullOrEmpty(wsdl))
                throw new ArgumentNullException(nameof(wsdl));

            WSDLString = wsdl;

            // Parsing happens eagerly, so every property is filled, or the constructor throws,
            // before the object can be used.
            ParseWSDLString();
        }

        /// <summary>
        /// Десериализует строку с содержимым файла WSDL.
        /// </summary>
        private void ParseWSDLString()
        {
            // TargetNamespace, Services and Bindings are all taken from the deserialized tree, so
            // it must be assigned before them. If WSDL.Services or WSDL.Bindings were null, the
            // Select calls below would throw.
            WSDL = XML.Serialization.Serializer.DeserializeFromXmlString<tDefinitions>(WSDLString);
            // Copied so that callers need not reach into the generated tDefinitions type for the
            // common case.
            TargetNamespace = WSDL.TargetNamespace;
            Services = GetServices(WSDL.Services);
            Bindings = GetBindings(WSDL.Bindings);
        }

        /// <summary>
        /// Возвращает строковое представление объекта.
        /// </summary>
        /// <returns>Заголовок веб-службы.</returns>
        public override string ToString()
        {
            return $"TargetNamespace: \"{TargetNamespace}\"";
        }

        /// <summary>
        /// Возвращает информацию об операциях веб-службы.
        /// </summary>
        /// <returns>Информация об операциях веб-службы.</returns>
        public List<OperationInfo> GetOperationInfoList()
        {
            // The result follows binding order, then operation order, then service and port order.
            // It is empty when no port refers to any binding. Each call builds a new list, so
            // callers may change it freely.
            List<OperationInfo> operationInfoList = new List<OperationInfo>();

            foreach (Binding binding in Bindings)
            {
                foreach (Operation operation in binding.Operations)
                {
                    foreach (Service service in Services)
                    {
                        foreach (Port port in service.Ports)
                        {
                            // A port matches a binding by name only, ignoring case and namespace
                            // prefix. One operation therefore yields one entry per matching port
                            // across all services. For example, a binding with 3 operations
                            // exposed through a SOAP 1.1 port and a SOAP 1.2 port gives 6 entries.
                            if (port.Address != null && port.BindingName.Equals(binding.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                OperationInfo operationInfo = new OperationInfo
                                {
                                    OperationName = operation.Name,
                                    SoapAction = operation.SoapAction,
                                    ServiceLocation = port.Address.Location,
                                    SoapVersion = port.Address.SoapVersion
                                };

                                operationInfoList.Add(operationInfo);
                            }
                        }
                    }
                }
            }

            return operationInfoList;
        }

        /// <summary>
        /// Класс описывает информацию об операции веб-службы.
        /// </summary>
        public class OperationInfo
        {
            /// <summary>
            /// URL сервиса, предоставляющего данную операцию.
            /// </summary>
            public string ServiceLocation { get; set; }

            /// <summary>
            /// Версия SOAP-протокола.
            /// </summary>
            public SoapVersion SoapVersion { get; set; }

            /// <summary>
            /// Имя операции.
            /// </summary>
            public string OperationName { get; set; }

            /// <summary>
            /// Значение SoapAction.
            /// </summary>
            public string SoapAction { get; set; }

            /// <summary>
            /// Возвращает строковое представление объекта.
            /// </summary>
            /// <returns>Строковое представление объекта.</returns>
            public override string ToString()
            {
                return $"OperationName: \"{OperationName}\", SoapAction: \"{SoapAction}\", SoapVersion: \"{SoapVersion}\", ServiceLocation: \"{ServiceLocation}\"";
            }
        }

        /// <summary>
        /// Класс описывает сервис.
        /// </summary>
        public class Service
        {
            /// <summary>
            /// Имя сервиса.
            /// </summary>
            public string Name { get; internal set; }

            /// <summary>
            /// Свойства, описывающие порты доступа к сервису.
            /// </summary>
            public ReadOnlyCollection<Port> Ports { get; internal set; }

            /// <summary>
            /// Возвращает строковое представление объекта.
            /// </summary>
            /// <returns>Заголовок сервиса.</returns>
            public override string ToString()
            {
                return $"Name: \"{Name}\"";
            }
        }

        /// <summary>
        /// Класс описывает порт.
        /// </summary>
        public class Port
        {
            /// <summary>
            /// Имя порта.
            /// </summary>
            public string Name { get; internal set; }

            /// <summary>
            /// Имя транспортного протокола для доступа к сервису.
            /// </summary>
            public string BindingName { get; internal set; }

            /// <summary>
            /// Обеспечивает доступ к сервису.
            /// </summary>
            public Address Address { get; internal set; }

            /// <summary>
            /// Возвращает строковое представление объекта.
            /// </summary>
            /// <returns>Заголовок порта.</returns>
            public override string ToString()
            {
                return $"Name: \"{Name}\" BindingName: \"{BindingName}\"";
            }
        }

        /// <summary>
        /// Класс описывает точку доступа.
        /// </summary>
        public class Address
        {
            /// <summary>
            /// URL веб-службы.
            /// </summary>
            public string Location { get; set; }

            /// <summary>
            /// Set from the namespace of the address element: soap gives V_1_1 and soap12 gives
            /// V_1_2.
            /// </summary>
            public SoapVersion SoapVersion { get; set; }

            /// <summary>
            /// Возвращает строковое представление объекта.
            /// </summary>
            /// <returns>Строковое представление объекта.</returns>
            public override string ToString()
            {
                return $"Location: \"{Location}\" SoapVersion: \"{SoapVersion}\"";
            }
        }

        /// <summary>
        /// Класс описывает тип связывания.
        /// </summary>
        public class Binding
        {
            /// <summary>
            /// Имя.
            /// </summary>
            public string Name { get; internal set; }

            /// <summary>
            /// Набор операций.
            /// </summary>
            public ReadOnlyCollection<Operation> Operations { get; internal set; }

            /// <summary>
            /// Возвращает строковое представление объекта.
            /// </summary>
            /// <returns>Заголовок типа связывания.</returns>
            public override string ToString()
            {
                return $"Name: \"{Name}\"";
            }
        }

        /// <summary>
        /// Класс описывает операции веб-службы.
        /// </summary>
        public class Operation
        {
            /// <summary>
            /// Имя операции.
            /// </summary>
            public string Name { get; internal set; }

            /// <summary>
            /// Значение заголовка SOAPAction.
            /// </summary>
            public string SoapAction { get; internal set; }

            /// <summary>
            /// Возвращает строковое представление объекта.
            /// </summary>
            /// <returns>Заголовок операции веб-службы.</returns>
            public override string ToString()
            {
                return $"Name: \"{Name}\" SoapAction: \"{SoapAction}\"";
            }
        }

        private static ReadOnlyCollection<Service> GetServices(IEnumerable<tService> services)
        {
            // ToList materializes the sequence, so every service and port is converted right here,
            // and any failing address surfaces during construction rather than on later
            // enumeration.
            var serviceList = services.Select(ToService).ToList().AsReadOnly();

            return serviceList;
        }

        private static Service ToService(tService tService)
        {
            var ports = GetPorts(tService.Ports);

            var service = new Service
            {
                Name = tService.Name,
                Ports = ports
            };

            return service;
        }

        private static ReadOnlyCollection<Port> GetPorts(IEnumerable<tPort> ports)
        {
            var portList = ports.Select(ToPort).ToList().AsReadOnly();

            return portList;
        }

        private static Port ToPort(tPort tPort)
        {
            // FirstOrDefault() gives null when a port carries no SOAP 1.1 or SOAP 1.2 address
            // extension, and such ports are skipped when operations are listed; when a port
            // declares both, only the one that comes first in document order is kept.
            var address = GetAddress(tPort).FirstOrDefault();

            var port = new Port
            {
                Name = tPort.Name,
                BindingName = tPort.Binding.Name,
                Address = address
            };

            return port;
        }

        private static IEnumerable<Address> GetAddress(tPort tPort)
        {
            // В тегу elements мы можем найти различные документированные расширения.
            // Ищем расширения, которые отвечают за адрес точки веб-службы.
            var addressList = tPort.Any
                .Where(IsAddressElement)
                .Select(ToAddress)
                .ToList();

            return addressList;
        }

        private static bool IsAddressElement(XmlElement element)
        {
            // The local name is compared ignoring case, but the namespace URI must match exactly.
            // An element named "address" in any other namespace is skipped rather than rejected.
            return "address".Equals(element.LocalName, StringComparison.OrdinalIgnoreCase)
                   && (element.NamespaceURI == "http://schemas.xmlsoap.org/wsdl/soap/"
                       || element.NamespaceURI == "http://schemas.xmlsoap.org/wsdl/soap12/");
        }

        private static Address ToAddress(XmlElement element)
        {
            Address address = new Address();

            // The namespace URI decides both the SOAP version and which generated tAddress type
            // the element is deserialized into. This list must stay in step with IsAddressElement,
            // otherwise a filtered element lands in the default branch and throws.
            switch (element.NamespaceURI)
            {
                case "http://schemas.xmlsoap.org/wsdl/soap/":
                    address.SoapVersion = SoapVersion.V_1_1;
                    Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_1.tAddress tAddress1 = XML.Serialization.Serializer.DeserializeFromXmlElement<Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_1.tAddress>(element);
                    address.Location = tAddress1.Location;
                    break;

                case "http://schemas.xmlsoap.org/wsdl/soap12/":
                    address.SoapVersion = SoapVersion.V_1_2;
                    Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_2.tAddress tAddress2 = XML.Serialization.Serializer.DeserializeFromXmlElement<Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_2.tAddress>(element);
                    address.Location = tAddress2.Location;
                    break;

                default:
                    // The filter in IsAddressElement only lets the two known namespaces through,
                    // so this branch is reached only if the two lists drift apart.
                    throw new Exception($"Неизвестное пространство имен \"{element.NamespaceURI}\".");
            }

            return address;
        }

        private static ReadOnlyCollection<Binding> GetBindings(IEnumerable<tBinding> bindings)
        {
            var bindingList =
                bindings
                    .Select(ToBinding)
                    .ToList()
                    .AsReadOnly();

            return bindingList;
        }

        private static Binding ToBinding(tBinding tBinding)
        {
            var operations =
                GetOperations(tBinding.Operations);

            var binding =
                new Binding
                {
                    Name =
                        tBinding.Name,

                    Operations =
                        operations
                };

            return binding;
        }

        private static ReadOnlyCollection<Operation> GetOperations(IEnumerable<tBindingOperation> operations)
        {
            var operationList =
                operations
                    .Select(ToOperation)
                    .ToList()
                    .AsReadOnly();

            return operationList;
        }

        private static Operation ToOperation(tBindingOperation tBindingOperation)
        {
            return
                new Operation
                {
                    Name =
                        tBindingOperation.Name,
                    
                    SoapAction =
                        GetSoapAction(tBindingOperation)
                };
        }

        private static string GetSoapAction(tBindingOperation operation)
        {
            // Возможные варианты
            // http://schemas.xmlsoap.org/wsdl/soap/
            // http://schemas.xmlsoap.org/wsdl/soap12/
            var soapAction = operation.Any
                .Where(IsOperationElement)
                .Select(GetSoapAction)
                .FirstOrDefault();

            return soapAction;
        }

        private static bool IsOperationElement(XmlElement element)
        {
            // As with addresses, the local name is matched ignoring case while the namespace must
            // match one of the two SOAP binding namespaces exactly.
            return "operation".Equals(element.LocalName, StringComparison.OrdinalIgnoreCase) 
                   && (element.NamespaceURI == "http://schemas.xmlsoap.org/wsdl/soap/" 
                       || element.NamespaceURI == "http://schemas.xmlsoap.org/wsdl/soap12/");
        }

        private static string GetSoapAction(XmlElement element)
        {
            // This must accept exactly the namespaces listed in IsOperationElement. Both branches
            // read SOAPAction from their own generated type, because the SOAP 1.1 and SOAP 1.2
            // schemas define separate classes.
            switch (element.NamespaceURI)
            {
                case "http://schemas.xmlsoap.org/wsdl/soap/":
                    Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_1.tOperation tOperation1 = XML.Serialization.Serializer.DeserializeFromXmlElement<Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_1.tOperation>(element);

                    return tOperation1.SOAPAction;

                case "http://schemas.xmlsoap.org/wsdl/soap12/":
                    Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_2.tOperation tOperation2 = XML.Serialization.Serializer.DeserializeFromXmlElement<Allabex.SMEV.XML.WS.WSDL.XML.Wsdl_v1_1_Soap_v1_2.tOperation>(element);

                    return tOperation2.SOAPAction;

                default:
                    throw new Exception($"Неизвестное пространство имен \"{element.NamespaceURI}\".");
            }
        }
    }
}
