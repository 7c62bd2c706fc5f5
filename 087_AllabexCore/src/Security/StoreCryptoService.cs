using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.Core.Security
{
    /// <summary>
    /// Crypto service over the current user's personal certificate store.
    /// </summary>
    public class StoreCryptoService : ICryptoService
    {
        private readonly X509Store m_store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

        public StoreCryptoService(CryptoSettings settings)
        {
            Settings = settings;
        }

        public CryptoSettings Settings { get; private set; }

        public void Prepare()
        {
            m_store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            m_store.Close();
        }

        public X509Certificate2 GetCertificate(string serial, out bool isValid)
        {
            isValid = false;
            if (string.IsNullOrEmpty(serial))
                return null;
            m_store.Open(OpenFlags.ReadOnly);
            try
            {
                var found = m_store.Certificates.Find(X509FindType.FindBySerialNumber, serial, false);
                if (found.Count == 0)
                    return null;
                var certificate = found[0];
                isValid = DateTime.Now >= certificate.NotBefore && DateTime.Now <= certificate.NotAfter;
                return certificate;
            }
            finally
            {
                m_store.Close();
            }
        }

        public Certificate SelectCertificate()
        {
#if NETFRAMEWORK
            m_store.Open(OpenFlags.ReadOnly);
            try
            {
                var chosen = X509Certificate2UI.SelectFromCollection(m_store.Certificates, "Выбор сертификата",
                    "Выберите сертификат", X509SelectionFlag.SingleSelection);
                if (chosen.Count == 0)
                    return null;
                Settings.SubjectName = chosen[0].GetNameInfo(X509NameType.SimpleName, false);
                return new Certificate { Serial = chosen[0].SerialNumber, SubjectName = Settings.SubjectName };
            }
            finally
            {
                m_store.Close();
            }
#else
            throw new PlatformNotSupportedException("Выбор сертификата доступен только в настольном приложении.");
#endif
        }

        public void Dispose()
        {
            m_store.Close();
        }
    }
}
