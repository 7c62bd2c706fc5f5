/*
 * Signs and verifies a data stream through CryptoAPI, using the key container that the base
 * class's CryptoProvider resolves. SignData hashes the stream with the hasher from GetHasher,
 * signs that hash object with the container key and writes the raw signature bytes to the output
 * stream. CheckSign hashes the data the same way and checks the signature bytes against the same
 * container's key, throwing on a mismatch.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Allabex.WinCrypto.XML;

namespace Allabex.WinCrypto
{
	class WinCryptoTypeSignSimply : WinCryptoTypeSign
	{
		public WinCryptoTypeSignSimply(WinCryptoArgs args)
			:base(args)
		{

		}
        public WinCryptoTypeSignSimply(WinCryptoArgs args, bool justHash)
            : base(args, justHash)
		{

		}
		/// <summary>
		/// The hash object from GetHasher keeps the digest of the data, and CryptSignHash signs
		/// that object directly. The first call passes a null buffer only to learn the signature
		/// length in sigLen. The second call fills a LocalAlloc buffer of that size, which is
		/// wrapped in a SafeHandle and disposed when the using block ends.
		/// </summary>
		protected override void SignData(Stream data, Stream signature)
		{
        	WinCryptoHash hash = GetHasher();
            byte[] hashResult = hash.GetHash(data);
            // GetHash has already read the stream. A seekable stream is rewound, read whole for
            // the log entry and rewound again, so it ends at position zero. A non-seekable stream
            // can't be re-read, so only a note is logged.
            if (data.CanSeek)
            {
                data.Seek(0, SeekOrigin.Begin);
                WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignSimply-SignData: data=[{0}]", Convert.ToBase64String(WinCryptoSigner.ReadFullStream(data)));
                data.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignSimply-SignData: cannot seek data");
            }
            WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignSimply-SignData: hash=[{0}]", Convert.ToBase64String(hashResult));

            uint sigLen = 0;
            if (!WinCryptoApi.CryptSignHash(hash.DangerousGetHandle(), CryptoProvider.CryptoKeyProvInfo.dwKeySpec,
                 string.Empty, 0, IntPtr.Zero, ref sigLen))
            {
                throw WinCryptoApi.GetCryptographicException("CryptSignHash(1)");
            }
            using (var sigbuff = new WinCryptoApi.SafeHandle(WinCryptoApi.LocalAlloc(0, new IntPtr(sigLen))))
            {
                if (!WinCryptoApi.CryptSignHash(hash.DangerousGetHandle(), CryptoProvider.CryptoKeyProvInfo.dwKeySpec,
                 string.Empty, 0, sigbuff.DangerousGetHandle(), ref sigLen))
                {
                    throw WinCryptoApi.GetCryptographicException("CryptSignHash(2)");
                }
                var sig = new byte[sigLen];
                Marshal.Copy(sigbuff.DangerousGetHandle(), sig, 0, (int)sigLen);
                WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignSimply-Signature: sig=[{0}]", Convert.ToBase64String(sig));
                // The bytes are written in the order CryptSignHash produced them, without the
                // reversal that WinCryptoSignatureFormatter applies.
                signature.Write(sig, 0, sig.Length);
            }
        }
        /// <summary>
        /// Verification fails by throwing, not by returning false. The key comes from
        /// CryptGetUserKey on the provider's own container for the configured key spec, so the
        /// signature is checked against that container's key pair and not against a certificate.
        /// </summary>
        protected override void CheckSign(Stream data, Stream signature)
		{
            WinCryptoNLogWrapper.InfoFormat("CheckSign.");

            var hash = GetHasher();
            var bb = hash.GetHash(data);

            IntPtr hPubKey = IntPtr.Zero;
            if (!WinCryptoApi.CryptGetUserKey(CryptoProvider.DangerousGetHandle(), CryptoProvider.CryptoKeyProvInfo.dwKeySpec, ref hPubKey))
            {
                throw WinCryptoApi.GetCryptographicException("CryptGetUserKey");
            }

            using (var pubKey = new WinCryptoApi.SafeCryptKeyHandle(hPubKey))
            {
                var sig = WinCryptoSigner.ReadFullStream(signature);
                // Pinning keeps the array from moving while CryptVerifySignature reads it through
                // a raw pointer. The finally block releases the pin whether verification succeeds
                // or throws.
                var pinnedSig = GCHandle.Alloc(sig, GCHandleType.Pinned);
                try
                {
                    var sigPtr = pinnedSig.AddrOfPinnedObject();
                    if (!WinCryptoApi.CryptVerifySignature(hash.DangerousGetHandle(), sigPtr, sig.Length,
                        pubKey.DangerousGetHandle(), "", 0))
                    {
                        throw WinCryptoApi.GetCryptographicException("CryptVerifySignature");
                    }
                }
                finally
                {
                    if (pinnedSig.IsAllocated)
                    {
                        pinnedSig.Free();
                    }
                }
            }
		}
	}
}
