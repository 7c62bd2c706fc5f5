// Stands in for the GOST R 34.10-2012 (512 bit) XML-DSig signature description of a crypto provider:
// ECDSA over the 512-bit stand-in hash.
using System.Security.Cryptography;

namespace GostCrypto
{
    public class GostSignatureDescription512 : GostSignatureDescription256
    {
        public GostSignatureDescription512()
        {
            DigestAlgorithm = typeof(Gost3411Hash512).AssemblyQualifiedName;
        }

        public override HashAlgorithm CreateDigest() => new Gost3411Hash512();
    }
}
