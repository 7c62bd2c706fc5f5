using System;
using Allabex.SMEV.Utils.Web;

namespace Allabex.SMEV.WS.SOAP.Client
{
    /// <summary>
    /// Address of a web service description (WSDL), with the proxy to reach it and whether the
    /// service address is taken from the WSDL or from this address.
    /// </summary>
    public class WebServiceUri
    {
        public WebServiceUri(string uri)
        {
            if (string.IsNullOrEmpty(uri)) throw new ArgumentNullException(nameof(uri));

            Uri = new Uri(uri);
        }

        public Uri Uri { get; }

        /// <summary>
        /// Null: the default proxy.
        /// </summary>
        public SmevClientProxySettings ProxySettings { get; set; }

        public bool UseWSDLServiceLocation { get; set; }

        public override string ToString() => Uri.AbsoluteUri;
    }
}
