using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMU.DomainObjects.Utils
{
    /// <summary>
    /// Поиск сертификатов в хранилище.
    /// </summary>
    public static class CertificateUtils
    {
        /// <summary>
        /// Сертификат с данным серийным номером; null, если он не найден или найден не один.
        /// Срок действия не проверяется: это делает вызывающий.
        /// </summary>
        public static X509Certificate2 GetCertificate(string serialNumber, StoreName storeName, StoreLocation storeLocation)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                return null;
            }

            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var found = store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
                return found.Count == 1 ? found[0] : null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
