using System;
using System.Net;

namespace Allabex.SMU.WS.WS
{
    /// <summary>
    /// Адрес описания веб-сервиса (WSDL) и прокси для обращения к нему.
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
        /// Null: без прокси.
        /// </summary>
        public IWebProxy Proxy { get; set; }

        public override string ToString() => Uri.AbsoluteUri;
    }
}
