/*
 * Exposes a CryptoAPI hash object as a .NET HashAlgorithm, so code that calls ComputeHash or
 * TransformBlock, such as XML signature digesting, hashes through the configured provider. Each
 * instance owns one hash handle created on the shared provider context for
 * WinCryptoConfig.ProviderType. HashCore feeds bytes into that handle and HashFinal reads the
 * digest out.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Allabex.WinCrypto.XML
{
    public class WinCryptoHashAlgorithm : HashAlgorithm
    {
		private WinCryptoApi.SafeCryptHashHandle m_hash;

		public WinCryptoHashAlgorithm()
		{
			m_hash = WinCryptoApiHelper.CreateHash(WinCryptoApiHelper.ProviderHandle);
            WinCryptoNLogWrapper.InfoFormat("WinCryptoHashAlgorithm ctor h={0}", m_hash.DangerousGetHandle());
		}
        
        #region -- HashAlgorithm --

        /// <summary>
        /// A CryptoAPI hash object can't take more data once its value has been read, so a fresh
        /// handle replaces the old one. The base ComputeHash calls Initialize after HashFinal,
        /// which lets one instance hash several inputs in turn.
        /// </summary>
        public override void Initialize()
        {
            if (m_hash != null && !m_hash.IsClosed)
            {
                m_hash.Dispose();
            }

            m_hash = WinCryptoApiHelper.CreateHash(WinCryptoApiHelper.ProviderHandle);
            WinCryptoNLogWrapper.InfoFormat("WinCryptoHashAlgorithm Initialize h={0}", m_hash.DangerousGetHandle());
        }

        protected override void Dispose(bool disposing)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoHashAlgorithm dispose h={0}", m_hash.DangerousGetHandle());
            m_hash.Dispose();
            base.Dispose(disposing);
        }

        [SecuritySafeCritical]
        protected override void HashCore(byte[] array, int offset, int length)
        {
            // For example, a 10-byte array with offset 4 and length 7 throws, because 4 + 7 = 11
            // exceeds 10. A length of 0 returns before any native call.
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || (array.Length < (offset + length)))
                throw new ArgumentOutOfRangeException("length");

            if (length == 0)
				return;

            using (var pinnedData = new AutoPinner(array))
            {
                // The pinned base address plus the offset points at the first byte to hash. The
                // pin lasts only for the CryptHashData call.
                var ptr = ((IntPtr)pinnedData) + offset;
				WinCryptoNLogWrapper.InfoFormat("WinCryptoHashAlgorithm HashCore! off={0} len={1} p2={2} h={3}", offset, length, ptr, m_hash.DangerousGetHandle());
                if (!WinCryptoApi.CryptHashData(m_hash.DangerousGetHandle(), ptr, (uint)length, 0))
                {
                    throw WinCryptoApi.GetCryptographicException("CryptHashData");
                }
            }
        }

        /// <summary>
        /// Reads in two steps: the first CryptGetHashParam call, with a null buffer, sets size to
        /// the digest length. The second call copies the digest into a pinned array of that size.
        /// </summary>
        protected override byte[] HashFinal()
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoHashAlgorithm HashFinal");
            uint size = 0;
            if (!WinCryptoApi.CryptGetHashParam(m_hash.DangerousGetHandle(),
                WinCryptoApi.HP_HASHVAL, System.IntPtr.Zero, ref size, 0))
                    throw WinCryptoApi.GetCryptographicException("CryptGetHashParam (1)");
            var hashReturn = new byte[size];
            using (var pinnedData = new AutoPinner(hashReturn))
            {
                if (!WinCryptoApi.CryptGetHashParam(m_hash.DangerousGetHandle(),
                    WinCryptoApi.HP_HASHVAL, pinnedData, ref size, 0))
                        throw WinCryptoApi.GetCryptographicException("CryptGetHashParam (2)");
            }
            return hashReturn;
        }

        #endregion
    }
}
