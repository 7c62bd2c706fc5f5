namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Soap
{
    /// <summary>
    /// Известный формат SOAP.
    /// </summary>
    public class KxfSoap : KnownXmlFormat<SoapXmlFormat>
    {
        /// <summary>
        /// XmlElement, характеризующий формат SOAP.
        /// </summary>
        private const string ENVELOPE = "Envelope";

        public KxfSoap()
        {
            // The SOAP 1.1 envelope namespace.
            XmlElements.Add(ENVELOPE, @"http://schemas.xmlsoap.org/soap/envelope/");
            // The older W3C draft namespace is also recognised; both are compared
            // case-insensitively with the local name.
            XmlElements.Add(ENVELOPE, @"http://www.w3.org/2001/06/soap-envelope");
            // The SOAP 1.2 envelope namespace.
            XmlElements.Add(ENVELOPE, @"http://www.w3.org/2003/05/soap-envelope");
        }
    }
}
