/*
 * Signs and verifies data as a raw CryptoAPI hash signature made with the certificate's key.
 * Signing reads the whole stream, hashes it with HashAlgOid and signs the hash with CryptSignHash.
 * It then wraps the raw signature in PKCS#7 through WinCryptoTypeSignPkcs7.CreatePkcs7FromSimple.
 * Verification takes the raw signature back out of the PKCS#7 with GetSignature and reverses its
 * bytes. It then checks the signature against a newly computed hash with the provider's user key.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Allabex.WinCrypto {
    /// <summary>
    ///     Создание и проверка хэш-подписи
    /// </summary>
    internal class WinCryptoTypeSignHash : WinCryptoTypeSign {

        #region Конструктор

        /// <summary>
        /// The algorithm from the arguments replaces the inherited HashAlgOid only when it is
        /// non-empty; otherwise the base value stays.
        /// </summary>
        public WinCryptoTypeSignHash(WinCryptoArgs args) : base(args) {
            if (!string.IsNullOrEmpty(args.HashAlgOid)) {
                this.HashAlgOid = args.HashAlgOid;
            }
        }

        #endregion

        #region Подписание

        /// <summary>
        ///     Создать подпись
        /// </summary>
        protected override void SignData(Stream data, Stream signature) {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignHash-Sign.");
            // Fails before any data is read if the certificate's provider lacks the requested hash
            // algorithm.
            if (!this.CryptoProvider.IsExistsHashAlgInCryptoProvider(this.HashAlgOid)) {
                throw new CryptographicException(
                    String.Format(
                        LocalizableResources
                            .WinCryptoTypeSignHash_SignData_Криптопровайдер_выбранного_сертификата_не_поддерживает_алгоритм_хэширования__0_,
                        HashAlgOid));
            }
            var streamBuf = WinCryptoSigner.ReadFullStream(data);
            using (var hash = new WinCryptoHash(this.CryptoProvider, streamBuf, HashAlgOid)) {
                uint signLenght = 0;
                // The first call passes a null buffer so CryptSignHash only writes the needed size
                // into signLenght; the second call fills a buffer of that size.
                if (!WinCryptoApi.CryptSignHash(hash.DangerousGetHandle(),
                    this.CryptoProvider.CryptoKeyProvInfo.dwKeySpec, string.Empty, 0, IntPtr.Zero, ref signLenght))
                    throw WinCryptoApi.GetCryptographicException("CryptSignHash(1)");

                using (var signPtr = new WinCryptoApi.SafeHandle(WinCryptoApi.LocalAlloc(0, new IntPtr(signLenght)))) {
                    if (!WinCryptoApi.CryptSignHash(hash.DangerousGetHandle(),
                        this.CryptoProvider.CryptoKeyProvInfo.dwKeySpec, string.Empty, 0, signPtr.DangerousGetHandle(),
                        ref signLenght))
                        throw WinCryptoApi.GetCryptographicException("CryptSignHash(2)");

                    // The second call may lower signLenght to the real signature size, so the copy
                    // uses the updated value.
                    var retBuf = new byte[signLenght];
                    Marshal.Copy(signPtr.DangerousGetHandle(), retBuf, 0, (int)signLenght);

                    // A separate PKCS#7 handler built from the same arguments wraps the raw
                    // signature together with the data into the output stream.
                    using (var wc = new WinCryptoTypeSignPkcs7(Args)) {
                        using (Stream sAsn = new MemoryStream(retBuf)) {
                            wc.CreatePkcs7FromSimple(sAsn, data, signature);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Проверить подпись
        /// </summary>
        protected override void CheckSign(Stream data, Stream signature) {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignHash-CheckSign.");
            var streamBuf = WinCryptoSigner.ReadFullStream(data);
            using (var hash = new WinCryptoHash(this.CryptoProvider, streamBuf, HashAlgOid)) {
                // Получить ключ для проверки подписи
                IntPtr key = IntPtr.Zero;
                // Uses the same dwKeySpec as signing, so the key pair matched is the one in the
                // provider's container.
                if (!WinCryptoApi.CryptGetUserKey(this.CryptoProvider.DangerousGetHandle(), this.CryptoProvider.CryptoKeyProvInfo.dwKeySpec, ref key))
                    throw WinCryptoApi.GetCryptographicException("CryptGetUserKey");

                using (var sKey = new WinCryptoApi.SafeCryptKeyHandle(key)) {
                    // Получить подпись из потока подписи
                    byte[] sign;
                    using (var wts = new WinCryptoTypeSignPkcs7(Args)) {
                        sign = wts.GetSignature(signature);
                    }
                    // revert

                    {
                        // CryptoAPI signatures are little-endian while PKCS#7 stores them
                        // big-endian, so the bytes are reversed in place. For length 5 the loop
                        // runs for i = 0 and 1, swapping 0↔4 and 1↔3, and index 2 stays put.
                        var len = sign.Length;
                        for (int i = 0; i < len / 2; i++) {
                            byte tmp = sign[i];
                            sign[i] = sign[len - 1 - i];
                            sign[len - 1 - i] = tmp;
                        }
                    }

                    // Pinning stops the garbage collector from moving the array while native code
                    // reads it through sPtr; the finally block releases the pin even when
                    // verification throws.
                    GCHandle handle = GCHandle.Alloc(sign, GCHandleType.Pinned);
                    try {
                        var sPtr = handle.AddrOfPinnedObject();
                        if (!WinCryptoApi.CryptVerifySignature(hash.DangerousGetHandle(), sPtr, sign.Length,
                            sKey.DangerousGetHandle(), "", 0))
                            throw WinCryptoApi.GetCryptographicException("CryptVerifySignature");
                    }
                    finally {
                        if (handle.IsAllocated)
                            handle.Free();
                    }
                }
            }
        }

        #endregion
    }
}
