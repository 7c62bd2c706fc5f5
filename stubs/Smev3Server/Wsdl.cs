// Stands in for the outside SMEV 3 message exchange server: its WSDL (service
// SMEVMessageExchangeService, SOAP 1.1 and 1.2 ports, the six operations) for the chosen version.
namespace Smev3ServerStub
{
    public static class Wsdl
    {
        public static readonly string[] Operations = { "SendRequest", "SendResponse", "GetRequest", "GetResponse", "GetStatus", "Ack" };

        public static string Build(string version, string location)
        {
            var tns = "urn://x-artefacts-smev-gov-ru/services/message-exchange/" + version;
            var types = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/" + version;
            var sb = new System.Text.StringBuilder();
            sb.Append($@"<?xml version=""1.0"" encoding=""UTF-8""?>
<wsdl:definitions name=""SMEVMessageExchange"" targetNamespace=""{tns}"" xmlns:tns=""{tns}"" xmlns:types=""{types}""
  xmlns:wsdl=""http://schemas.xmlsoap.org/wsdl/"" xmlns:soap=""http://schemas.xmlsoap.org/wsdl/soap/""
  xmlns:soap12=""http://schemas.xmlsoap.org/wsdl/soap12/"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <wsdl:types><xsd:schema><xsd:import namespace=""{types}""/></xsd:schema></wsdl:types>
");
            foreach (var op in Operations)
            {
                sb.Append($@"  <wsdl:message name=""{op}Request""><wsdl:part name=""parameters"" element=""types:{op}Request""/></wsdl:message>
  <wsdl:message name=""{op}Response""><wsdl:part name=""parameters"" element=""types:{op}Response""/></wsdl:message>
");
            }
            sb.Append(@"  <wsdl:portType name=""SMEVMessageExchangePortType"">
");
            foreach (var op in Operations)
            {
                sb.Append($@"    <wsdl:operation name=""{op}""><wsdl:input message=""tns:{op}Request""/><wsdl:output message=""tns:{op}Response""/></wsdl:operation>
");
            }
            sb.Append(@"  </wsdl:portType>
");
            foreach (var (prefix, binding) in new[] { ("soap", "SMEVMessageExchangeSoap11Binding"), ("soap12", "SMEVMessageExchangeSoap12Binding") })
            {
                sb.Append($@"  <wsdl:binding name=""{binding}"" type=""tns:SMEVMessageExchangePortType"">
    <{prefix}:binding style=""document"" transport=""http://schemas.xmlsoap.org/soap/http""/>
");
                foreach (var op in Operations)
                {
                    sb.Append($@"    <wsdl:operation name=""{op}""><{prefix}:operation soapAction=""urn:{op}"" style=""document""/><wsdl:input><{prefix}:body use=""literal""/></wsdl:input><wsdl:output><{prefix}:body use=""literal""/></wsdl:output></wsdl:operation>
");
                }
                sb.Append(@"  </wsdl:binding>
");
            }
            sb.Append($@"  <wsdl:service name=""SMEVMessageExchangeService"">
    <wsdl:port name=""SMEVMessageExchangeEndpoint"" binding=""tns:SMEVMessageExchangeSoap11Binding""><soap:address location=""{location}""/></wsdl:port>
    <wsdl:port name=""SMEVMessageExchangeSoap12Endpoint"" binding=""tns:SMEVMessageExchangeSoap12Binding""><soap12:address location=""{location}""/></wsdl:port>
  </wsdl:service>
</wsdl:definitions>
");
            return sb.ToString();
        }
    }
}
