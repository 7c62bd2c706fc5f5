using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A user's certificate: its text (Base64 DER) and what is shown of it.
    /// </summary>
    public class CertificateItem
    {
        public string Cert { get; set; }

        public string FileName { get; set; }

        public bool Enable { get; set; }

        public string SerialNumber { get; set; }

        public string Owner { get; set; }

        public string Issuer { get; set; }

        /// <summary>
        /// The certificate of the Base64 text, with the CN of its subject and its whole subject.
        /// </summary>
        public static X509Certificate2 GetCNSubject(string cert, out string cn, out string subject)
        {
#if NETFRAMEWORK
            var certificate = new X509Certificate2(Convert.FromBase64String(cert));
#else
            var certificate = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(cert));
#endif
            subject = certificate.Subject;
            cn = certificate.GetNameInfo(X509NameType.SimpleName, false);
            return certificate;
        }
    }
}
