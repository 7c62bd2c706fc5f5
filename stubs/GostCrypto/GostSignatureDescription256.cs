// Stands in for the GOST R 34.10 XML-DSig signature description of a crypto provider: ECDSA over the
// 256-bit stand-in hash.
using System.Security.Cryptography;

namespace GostCrypto
{
    /// <summary>
    /// Takes only ECDsa keys: CreateFormatter and CreateDeformatter throw CryptographicException
    /// for any other key, unlike a GOST provider, which takes GOST R 34.10 keys.
    /// </summary>
    public class GostSignatureDescription256 : SignatureDescription
    {
        public GostSignatureDescription256()
        {
            KeyAlgorithm = typeof(ECDsa).AssemblyQualifiedName;
            DigestAlgorithm = typeof(Gost3411Hash256).AssemblyQualifiedName;
            FormatterAlgorithm = typeof(GostSignatureFormatter).AssemblyQualifiedName;
            DeformatterAlgorithm = typeof(GostSignatureDeformatter).AssemblyQualifiedName;
        }

        public override HashAlgorithm CreateDigest() => new Gost3411Hash256();

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            var formatter = new GostSignatureFormatter();
            formatter.SetKey(key);
            return formatter;
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            var deformatter = new GostSignatureDeformatter();
            deformatter.SetKey(key);
            return deformatter;
        }
    }
}
