// Stands in for the GOST R 34.10 signature deformatter of a crypto provider: checks the hash with the ECDSA key.
using System.Security.Cryptography;

namespace GostCrypto
{
    public class GostSignatureDeformatter : AsymmetricSignatureDeformatter
    {
        private ECDsa m_key;

        public override void SetKey(AsymmetricAlgorithm key)
        {
            m_key = key as ECDsa ?? throw new CryptographicException("Ключ не подходит для проверки подписи ГОСТ.");
        }

        public override void SetHashAlgorithm(string strName)
        {
        }

        public override bool VerifySignature(byte[] rgbHash, byte[] rgbSignature) => m_key.VerifyHash(rgbHash, rgbSignature);
    }
}
