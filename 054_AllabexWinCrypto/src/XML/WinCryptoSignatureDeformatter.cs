/*
 * Verifies XML signature values for WinCryptoAsymmetricAlgorithm keys. VerifySignature reverses
 * the signature bytes, undoing the reversal WinCryptoSignatureFormatter applies. It then passes
 * the result to the key's VerifySignature, which uses the provider's own hash algorithm.
 */
using System;
using System.Security.Cryptography;
using Allabex.WinCrypto.XML;
namespace Allabex.WinCrypto.XML
{
    public class WinCryptoSignatureDeformatter : AsymmetricSignatureDeformatter
    {
	    private WinCryptoAsymmetricAlgorithm m_publicKey;
        

        #region -- AsymmetricSignatureDeformatter --

        public override void SetKey(AsymmetricAlgorithm publicKey)
        {
            if (publicKey == null)
                throw new ArgumentNullException("publicKey");
            // Only WinCryptoAsymmetricAlgorithm keys are accepted; any other type throws
            // ArgumentOutOfRangeException.
            if (!(publicKey is WinCryptoAsymmetricAlgorithm))
                throw new ArgumentOutOfRangeException("publicKey");
            m_publicKey = (WinCryptoAsymmetricAlgorithm)publicKey;
        }

        public override void SetHashAlgorithm(string strName)
        {
            throw new NotImplementedException("WinCryptoSignatureDeformatter SetHashAlgorithm");
        }

        public override bool VerifySignature(byte[] rgbHash, byte[] rgbSignature)
        {
            if (rgbHash == null)
                throw new ArgumentNullException("rgbHash");
            if (rgbSignature == null)
                throw new ArgumentNullException("rgbSignature");
            // The array is cloned first so the caller's signature stays in its original byte
            // order.
            byte[] rgb = (byte[])rgbSignature.Clone();
            Array.Reverse(rgb);
            return m_publicKey.VerifySignature(rgbHash, rgb);
        }

        #endregion
    }
}
