// Stands in for the GOST R 34.10 signature formatter of a crypto provider: signs the hash with the ECDSA key.
using System.Security.Cryptography;

namespace GostCrypto
{
    public class GostSignatureFormatter : AsymmetricSignatureFormatter
    {
        private ECDsa m_key;

        public override void SetKey(AsymmetricAlgorithm key)
        {
            m_key = key as ECDsa ?? throw new CryptographicException("Ключ не подходит для подписи ГОСТ (нужен ключ сертификата ГОСТ).");
        }

        public override void SetHashAlgorithm(string strName)
        {
        }

        public override byte[] CreateSignature(byte[] rgbHash) => m_key.SignHash(rgbHash);
    }
}
