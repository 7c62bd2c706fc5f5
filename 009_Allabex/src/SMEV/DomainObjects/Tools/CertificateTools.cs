using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMEV.DomainObjects.Tools
{
    /// <summary>
    /// Certificates of the personal ("My") certificate store.
    /// </summary>
    public static class CertificateTools
    {
        /// <summary>
        /// The certificate with the serial number from the personal store of the location, valid
        /// or not; null when there is none (or no serial number is given).
        /// </summary>
        public static X509Certificate2 GetCertificate(string serialNumber, StoreLocation storeLocation)
        {
            if (string.IsNullOrEmpty(serialNumber)) return null;

            using var store = new X509Store(StoreName.My, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            var found = store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
            return found.Count > 0 ? found[0] : null;
        }

        /// <summary>
        /// Asks the user to choose a certificate in a dialog. There is no certificate dialog on
        /// this runtime, so this throws PlatformNotSupportedException.
        /// </summary>
        public static X509Certificate2 SelectCertificate(StoreLocation storeLocation, string title, string message)
        {
            throw new PlatformNotSupportedException($"{title}: {message}. Диалог выбора сертификата недоступен.");
        }
    }
}
