// Stands in for the GOST R 34.11-94 / 34.11-2012 (256 bit) hash of a crypto provider: SHA-256.
using System.Security.Cryptography;

namespace GostCrypto
{
    public sealed class Gost3411Hash256 : HashAlgorithm
    {
        private readonly IncrementalHash m_hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);

        public Gost3411Hash256()
        {
            HashSizeValue = 256;
        }

        public override void Initialize()
        {
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize) => m_hash.AppendData(array, ibStart, cbSize);

        protected override byte[] HashFinal() => m_hash.GetHashAndReset();
    }
}
