/*
 * Holds the settings for reaching the service: a base address kept as an editable UriBuilder, a
 * timeout that starts at 60, and an empty client certificate collection.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.ShareService.Client
{
    public class ConnectionParams
    {
        public ConnectionParams(string url)
        {
            Url = new UriBuilder(url);
            Timeout = 60;
            ClientCertificates = new X509CertificateCollection();
        }

        public UriBuilder Url { get; private set; }
        public int Timeout { get; set; }
        public X509CertificateCollection ClientCertificates { get; set; }
    }
}
