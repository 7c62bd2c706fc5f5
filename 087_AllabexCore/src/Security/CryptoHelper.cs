using System.Security.Cryptography.X509Certificates;

namespace Allabex.Core.Security
{
    /// <summary>
    /// Finds certificates for the crypto settings.
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>
        /// The certificate of the current user's personal store whose subject name is the settings'
        /// <see cref="CryptoSettings.SubjectName"/>; null when there is none.
        /// </summary>
        public static X509Certificate2 GetCertificate(CryptoSettings settings)
        {
            if (settings == null || string.IsNullOrEmpty(settings.SubjectName))
                return null;
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var found = store.Certificates.Find(X509FindType.FindBySubjectName, settings.SubjectName, false);
                return found.Count == 0 ? null : found[0];
            }
            finally
            {
                store.Close();
            }
        }
    }
}
