using System.Runtime.CompilerServices;
using Allabex.SMEV.WS.Smev3.Crypto;

namespace Allabex.SMEV.WS.Cryptography
{
    /// <summary>
    /// Makes the GOST signature and hash names and the SMEV transform known to CryptoConfig when
    /// the library loads, as an installed GOST provider does; here the provider is the stand-in
    /// of stubs/GostCrypto.
    /// </summary>
    internal static class GostCryptoRegistration
    {
        [ModuleInitializer]
        internal static void Register()
        {
            GostCrypto.GostAlgorithms.Register();
            XmlDsigSmevTransform.AddAlgorithm();
        }
    }
}
