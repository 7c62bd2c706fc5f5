/*
 * Holds an X509Certificate2 together with its store location and a flag that picks the signing and
 * checking algorithm. Constructors that take a bare certificate set the flag to true only when the
 * configured crypto service is CryptoPro. The copy constructor copies the flag and the store
 * location as they are and shares the same certificate reference.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Allabex.Core.Configuration;

namespace Allabex.SMU.Utils
{
    [Serializable]
    public class CertificateEx
    {
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// True - означает, что при подписи и проверке использовать старый алгоритм
        /// </summary>
        public bool UseOwnCryptoAlgoritm { get; set; }

        public StoreLocation StoreLocation { get; set; }

        public CertificateEx(CertificateEx certificate)
        {
            Certificate = certificate.Certificate;
            UseOwnCryptoAlgoritm = certificate.UseOwnCryptoAlgoritm;
            StoreLocation = certificate.StoreLocation;
        }

        /// <summary>
        /// StoreLocation keeps the enum's default value here.
        /// </summary>
        public CertificateEx(X509Certificate2 certificate)
        {
            Certificate = certificate;
            SetUseOwnCryptoAlgoritm();
        }

        public CertificateEx(X509Certificate2 certificate, StoreLocation storeLocation)
        {
            Certificate = certificate;
            StoreLocation = storeLocation;
            SetUseOwnCryptoAlgoritm();
        }

        private void SetUseOwnCryptoAlgoritm()
        {
            UseOwnCryptoAlgoritm = SystemSettings.Config.CryptoService == CryptoServiceType.CryptoPro;
        }
    }
}
