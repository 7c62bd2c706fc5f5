/*
 * Ties the registered signature URIs to the four implementation classes by assembly-qualified
 * name. Those names resolve through CryptoConfig because WinCryptoConfig registers each class
 * under that form too.
 */
using System.Security;
using System.Security.Cryptography;
using Allabex.WinCrypto.XML;
namespace Allabex.WinCrypto.XML
{
    public sealed class WinCryptoSignatureDescription : SignatureDescription
    {

        public WinCryptoSignatureDescription()
        {
            KeyAlgorithm = typeof(WinCryptoAsymmetricAlgorithm).AssemblyQualifiedName;
            DigestAlgorithm = typeof(WinCryptoHashAlgorithm).AssemblyQualifiedName;
            FormatterAlgorithm = typeof(WinCryptoSignatureFormatter).AssemblyQualifiedName;
            DeformatterAlgorithm = typeof(WinCryptoSignatureDeformatter).AssemblyQualifiedName;
        }
    }
}
