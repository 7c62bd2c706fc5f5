/*
 * Collects the namespace URIs of the SOAP, WSDL, XML Schema, XML Signature, WS-Addressing and
 * WS-Security standards as compile-time constants, which can be used in attribute arguments and
 * switch cases.
 */
namespace Allabex.UpdateService.SOA
{
	public class XmlNamespaces
	{
		/// <summary>
		/// The placeholder namespace that WCF and ASMX services use when none is configured.
		/// </summary>
		public const string TempUri = "http://tempuri.org/";

		public const string Dsig = "http://www.w3.org/2000/09/xmldsig#";
		public const string Http = "http://schemas.xmlsoap.org/wsdl/http/";
		public const string Soap = "http://schemas.xmlsoap.org/wsdl/soap/";
		public const string Soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
		public const string Soapenc = "http://schemas.xmlsoap.org/soap/encoding/";
		public const string Xmlns = "http://www.w3.org/2000/xmlns/";
		public const string Xsd = "http://www.w3.org/2001/XMLSchema";
		public const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";
		public const string Wsdl = "http://schemas.xmlsoap.org/wsdl/";
		/// <summary>
		/// Three WS-Addressing values follow: the 1.0 recommendation, the 2004 submission, and the
		/// WCF marker for messages without addressing.
		/// </summary>
		public const string Wsa10 = "http://www.w3.org/2005/08/addressing";
		public const string Wsa2004 = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
		public const string WsaNone = "http://schemas.microsoft.com/ws/2005/05/addressing/none";
		public const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
		public const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
	}
}
