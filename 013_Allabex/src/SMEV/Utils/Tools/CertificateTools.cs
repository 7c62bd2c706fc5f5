/*
 * Looks up certificates in a Windows store, by user choice in a dialog or by serial number,
 * keeping only those valid at the current time and returning null unless exactly one is found.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMEV.Utils.Tools
{
    /// <summary>
	/// Инструментарий работы с сертификатами
	/// </summary>
	public static class CertificateTools
    {
        /// <summary>
		/// Создает окно с выбором сертификата
		/// </summary>
		public static X509Certificate2 SelectCertificate(StoreLocation storeLocation = StoreLocation.CurrentUser
            , string title = "Выберите сертификат"
            , string message = "Пожалуйста, выберите сертификат электронной подписи")
        {
            var store = new X509Store(storeLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // The false argument skips chain validation, so only the date range filters the
                // list.
                var certs = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
                var res = X509Certificate2UI.SelectFromCollection(certs, title, message, X509SelectionFlag.SingleSelection);
                // Cancelling the dialog yields an empty collection, hence null.
                return res.Count == 1 ? res[0] : null;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
		/// Получает сертификат по серийному номеру
		/// </summary>
		public static X509Certificate2 GetCertificate(string serialNumber, StoreName storeName, StoreLocation storeLocation)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                // OpenExistingOnly does not create a missing store; opening one that does not
                // exist throws.
                store.Open(OpenFlags.OpenExistingOnly);
                var certs = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
                var res = certs.Find(X509FindType.FindBySerialNumber, serialNumber, false);
                // No match and several certificates with the same serial both give null.
                return res.Count == 1 ? res[0] : null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
