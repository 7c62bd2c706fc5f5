/*
 * Keeps a concurrent map from host name to the TLS errors that host may have, and checks
 * certificates against it. The add methods read the host from a url and store, for that host, the
 * errors whose checks were turned off. The callback finds the host from the sender and passes a
 * certificate with errors only when every reported error is in that host's set.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.Services.Common.SslPolicy
{
    /// <summary>
    /// Default validator: a certificate without errors always passes; one with errors passes only
    /// for a trusted server, and then only the errors its checks leave out are ignored.
    /// </summary>
    public class ServerCertificateValidator : IServerCertificateValidator
    {
        /// <summary>
        /// Keys are host names compared without case, so the scheme, port and path of a url do not
        /// matter.
        /// </summary>
        private readonly ConcurrentDictionary<string, SslPolicyErrors> m_trustedHosts = new(StringComparer.OrdinalIgnoreCase);

        public void AddTrustServerCertificates(string url)
        {
            AddTrustServerCertificate(url, false, false);
        }

        public void AddTrustServerCertificate(string url, bool checkRemoteCertificateHost = false, bool checkRemoteCertificateAuthenticity = false)
        {
            // An empty url or one that is not absolute is skipped without an error.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return;
            }

            var ignoredErrors = SslPolicyErrors.None;
            if (!checkRemoteCertificateHost)
            {
                ignoredErrors |= SslPolicyErrors.RemoteCertificateNameMismatch;
            }
            if (!checkRemoteCertificateAuthenticity)
            {
                ignoredErrors |= SslPolicyErrors.RemoteCertificateChainErrors;
            }

            // A later call for the same host replaces its earlier flags.
            m_trustedHosts[uri.Host] = ignoredErrors;
        }

        public bool ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            var host = sender switch
            {
                HttpRequestMessage message => message.RequestUri?.Host,
                SslStream sslStream => sslStream.TargetHostName,
                WebRequest request => request.RequestUri?.Host,
                _ => null
            };

            // A server missing from the list fails; a missing certificate is never ignored.
            if (host == null || !m_trustedHosts.TryGetValue(host, out var ignoredErrors))
            {
                return false;
            }

            // Example: errors NameMismatch|ChainErrors, with host checking kept, leave
            // NameMismatch, so this returns false.
            return (sslPolicyErrors & ~ignoredErrors) == SslPolicyErrors.None;
        }
    }
}
