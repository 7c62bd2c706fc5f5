using System;
using System.Net;
using System.Xml;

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

        /// <summary>
        /// Загружает описание сервиса (WSDL) через прокси.
        /// </summary>
        public XmlDocument LoadDescription()
        {
            var document = new XmlDocument();
            using (var client = new WebClient { Proxy = Proxy })
            {
                document.LoadXml(client.DownloadString(Uri));
            }
            return document;
        }

        public override string ToString() => Uri.AbsoluteUri;
    }
}
