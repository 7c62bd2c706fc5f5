using System;

namespace Allabex.Core.Security
{
    /// <summary>
    /// What all crypto services share: warnings about certificates that run out; a service of a provider holds the
    /// certificate it signs with and signs texts and files with it.
    /// </summary>
    public abstract class BaseCryptoService : IDisposable
    {
        /// <summary>The certificate the service signs with; null when none was chosen.</summary>
        public abstract System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; }

        /// <summary>The signature of <paramref name="text"/>.</summary>
        public abstract string SignText(string text);

        /// <summary>Signs the file <paramref name="fileName"/>; gives the file of the signature, made in <paramref name="directory"/>.</summary>
        public abstract string SignFile(string fileName, string directory);

        /// <summary>Lets go of the provider's resources.</summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// A warning when the certificate (<paramref name="what"/>) has run out or runs out within
        /// <paramref name="daysBefore"/> days; null otherwise. A certificate that has run out is not
        /// offered any more (<paramref name="needCertificate"/> becomes false).
        /// </summary>
        public static string GetWarningMessageBeforeCertEnd(string what, DateTime notAfter, int daysBefore, ref bool needCertificate)
        {
            var now = DateTime.Now;
            if (notAfter <= now)
            {
                needCertificate = false;
                return string.Format("{0} истёк {1:dd.MM.yyyy}.", what, notAfter);
            }
            var daysLeft = (int)Math.Ceiling((notAfter - now).TotalDays);
            if (daysLeft <= daysBefore)
                return string.Format("{0} истекает {1:dd.MM.yyyy} (осталось дней: {2}).", what, notAfter, daysLeft);
            return null;
        }
    }
}
