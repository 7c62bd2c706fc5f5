using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.Services.Common.SslPolicy
{
    /// <summary>
    /// Keeps the list of servers whose certificates are trusted even when the TLS check reports
    /// errors, and checks server certificates against that list.
    /// </summary>
    public interface IServerCertificateValidator
    {
        /// <summary>
        /// Trusts the server of the url with neither host name nor chain checked.
        /// </summary>
        void AddTrustServerCertificates(string url);

        /// <summary>
        /// Trusts the server of the url; the flags tell which checks still apply to it.
        /// </summary>
        void AddTrustServerCertificate(string url, bool checkRemoteCertificateHost = false, bool checkRemoteCertificateAuthenticity = false);

        /// <summary>
        /// Certificate check for HttpClientHandler, SslStream and ServicePointManager; the sender
        /// (request message, SSL stream or web request) names the server.
        /// </summary>
        bool ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
