using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.Core.Security
{
    /// <summary>
    /// Works with the certificates of a crypto provider.
    /// </summary>
    public interface ICryptoService : IDisposable
    {
        CryptoSettings Settings { get; }

        /// <summary>
        /// Readies the provider for work (first start on this computer).
        /// </summary>
        void Prepare();

        /// <summary>
        /// The certificate of the serial number, null when there is none; <paramref name="isValid"/>
        /// tells whether it is valid now.
        /// </summary>
        X509Certificate2 GetCertificate(string serial, out bool isValid);

        /// <summary>
        /// Lets the user choose a certificate; null when none was chosen.
        /// </summary>
        Certificate SelectCertificate();
    }
}
