/*
 * Produces signature values for XML signing from a WinCryptoAsymmetricAlgorithm key.
 * CreateSignature asks the key to sign the given hash and reverses the result's byte order.
 * WinCryptoSignatureDeformatter reverses it back before verifying.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using Allabex.WinCrypto.XML;
namespace Allabex.WinCrypto.XML
{
    public class WinCryptoSignatureFormatter : AsymmetricSignatureFormatter
    {
	    private WinCryptoAsymmetricAlgorithm m_privateKey;
        

        #region -- AsymmetricSignatureFormatter --
	    public WinCryptoSignatureFormatter()
	    {
		    WinCryptoNLogWrapper.InfoFormat("WinCryptoSignatureFormatter ctor");
	    }
        /// <summary>
        /// SetKey runs after the logging constructor, so a key that is not a
        /// WinCryptoAsymmetricAlgorithm already fails at construction.
        /// </summary>
        public WinCryptoSignatureFormatter(AsymmetricAlgorithm privateKey)
            : this()
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoSignatureFormatter ctor privateKey");
            SetKey(privateKey);
        }

        public override void SetKey(AsymmetricAlgorithm privateKey)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoSignatureFormatter SetKey");
            if (privateKey == null)
                throw new ArgumentNullException("privateKey");
            if (!(privateKey is WinCryptoAsymmetricAlgorithm))
                throw new ArgumentOutOfRangeException("privateKey");
            m_privateKey = (WinCryptoAsymmetricAlgorithm)privateKey;
        }

        /// <summary>
        /// The name is only checked for being non-empty. CreateSignature takes the hash algorithm
        /// from the key's provider instead.
        /// </summary>
        public override void SetHashAlgorithm(string hashAlgorithmName)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoSignatureFormatter SetHashAlgorithm");
            if (string.IsNullOrEmpty(hashAlgorithmName))
                throw new ArgumentNullException("hashAlgorithmName");
            
        }

        public override byte[] CreateSignature(byte[] hash)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoSignatureFormatter CreateSignature");
            if (hash == null)
                throw new ArgumentNullException("hash");

            var sig = m_privateKey.CreateSignature(hash);
            // Reverses in place the array the key's CreateSignature returned, so no copy is made.
            Array.Reverse(sig);
            return sig;
        }

        #endregion
    }
}
