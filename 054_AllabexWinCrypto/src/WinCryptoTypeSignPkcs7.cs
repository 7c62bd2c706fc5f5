/*
 * Produces and checks PKCS7 signed messages through CryptoAPI streaming message handles, and can
 * also pull the raw signature out of a container or build a container around a raw signature and
 * hash. Signing goes from SignData through GetCertContexts and GetPkcs9Attrs to SignedInfo, Encode
 * and MsgOpenToEncode, with Pkcs7.ProcessMessage feeding the input stream to the native message.
 * All encode and decode output comes back through StreamOutputCallback, which writes to whatever
 * stream m_callbackFile holds at that moment. Each operation must therefore set m_callbackFile
 * before it streams data, and the callback clears it once the final chunk arrives.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Allabex.WinCrypto.Misc;
using Allabex.WinCrypto.PKCS7;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Подписывание/проверка подписи в формате PKCS7
    /// </summary>
    internal class WinCryptoTypeSignPkcs7 : WinCryptoTypeSign
    {
        /// <summary>
        /// Parameter and control codes passed straight to CryptMsgGetParam and CryptMsgControl when
        /// reading and adding CMS signer info.
        /// </summary>
        private const uint CMSG_CMS_SIGNER_INFO_PARAM = 39;
        private const int CMSG_CTRL_ADD_CMS_SIGNER_INFO = 20;
        /// <summary>
        /// Passed as the flags argument both when opening a message for encoding and in the
        /// CryptMsgControl calls of CreatePkcs7FromSimple.
        /// </summary>
        private const int MsgFlags = 0x200;

        /// <summary>
        /// Destination for every byte the native message emits via StreamOutputCallback; null means
        /// output is discarded. It is set just before a message is processed and reset to null by
        /// the callback after the final chunk.
        /// </summary>
        private Stream m_callbackFile;
        /// <summary>
        /// Native certificate context released in CleanUpNativeResources when it is non-zero.
        /// </summary>
        private IntPtr m_pSignerCertContext = IntPtr.Zero;

        public WinCryptoTypeSignPkcs7(WinCryptoArgs args) : base(args)
        {
        }
		/// <summary>
		/// Создание объекта для работы с CryptoProvider
		/// </summary>
		/// <param name="args"></param>
		/// <param name="justHash">Требуется только начисление дайджеста, без создания подписи</param>
		public WinCryptoTypeSignPkcs7(WinCryptoArgs args, bool justHash) : base(args, justHash)
		{
		}

        ~WinCryptoTypeSignPkcs7()
        {
            // Passes false so only native cleanup runs from the finalizer.
            Dispose(false);
        }

        protected override void CleanUpNativeResources()
        {
            // The base cleanup sits in finally so it still runs if freeing the certificate context
            // throws.
            try
            {
                if (!m_pSignerCertContext.Equals(IntPtr.Zero))
                    WinCryptoApi.CertFreeCertificateContext(m_pSignerCertContext);
            }
            finally
            {
                base.CleanUpNativeResources();
            }
        }
        #region WinCryptoBase
        /// <summary>
        /// Builds the signer description from the first certificate context, the provider's key
        /// handle, key spec and hash OID, plus optional authenticated attributes, then hands it to
        /// SignedInfo, which streams data into the encoded message written to signature.
        /// </summary>
        protected override void SignData(Stream data, Stream signature)
        {
            try
            {
                // Routes the encoder's output chunks from StreamOutputCallback into the signature
                // stream.
                m_callbackFile = signature;

                //  определяем список сертификатов, включаемых в подпись
                WinCryptoApi.CERT_CONTEXT[] certContexts;
                WinCryptoApi.BLOB[] certBlobs;
                // certContexts always has at least one entry, so index 0 below is the signing
                // certificate; certBlobs may be empty depending on Args.CertInclude.
                GetCertContexts(Args.Certificate, out certContexts, out certBlobs);

                WinCryptoApi.CMSG_SIGNER_ENCODE_INFO signerInfo = new WinCryptoApi.CMSG_SIGNER_ENCODE_INFO();
                signerInfo.cbSize = Marshal.SizeOf(signerInfo);
                signerInfo.pCertInfo = certContexts[0].pCertInfo;
                signerInfo.hCryptProvOrhNCryptKey = CryptoProvider.DangerousGetHandle();
                signerInfo.dwKeySpec = (int)CryptoProvider.CryptoKeyProvInfo.dwKeySpec;

                var hashAlg = new WinCryptoApi.CRYPT_OID_INFO();
                // The hash algorithm comes from the crypto provider, not from the certificate;
                // without one no signer can be described and signing stops here.
                if (!CryptoProvider.GetHashAlgorithm(ref hashAlg))
                    throw new CryptographicException(LocalizableResources
                        .WinCryptoTypeSignPkcs7_SignData_Не_найден_алгоритм_хэширования);

                signerInfo.HashAlgorithm.pszObjId = hashAlg.pszOID;

                // With a MessageDigest supplied, the attributes include the content type, the
                // given digest and, if SigDate is set, the signing time; without one only a
                // signing time is possible, and null means no authenticated attributes at all.
                var pkcs9Attrs = GetPkcs9Attrs(Args.MessageDigest != null, Args.MessageDigest);
                if (pkcs9Attrs != null)
                {
                    signerInfo.cAuthAttr = pkcs9Attrs.Length;
                    // cAuthAttr and rgAuthAttr are set together, so a null attribute array leaves
                    // both at their defaults.
                    signerInfo.rgAuthAttr = new AutoMarshal(pkcs9Attrs);
                }

                SignedInfo(data, signerInfo, certBlobs);
            }
            finally
            {
                // StreamOutputCallback nulls m_callbackFile after the final chunk, so this Close
                // runs only when the final chunk was never delivered, for example after an
                // exception during encoding.
                if (m_callbackFile != null)
                    m_callbackFile.Close();
            }
        }

        /// <summary>
        /// Decodes the signature in streaming mode, reads the signer's certificate identity from
        /// it, finds that certificate among the certificates carried inside the message and asks
        /// CryptoAPI to verify the signature with its public key. Any failure surfaces as a
        /// CryptographicException; returning normally means verification passed.
        /// </summary>
        protected override void CheckSign(Stream data, Stream signature)
        {
            WinCryptoNLogWrapper.InfoFormat("CheckSign.");
            try
            {
                // With no destination stream the callback accepts and drops the decoded content.
                m_callbackFile = null;        //  выходной поток не нужен для этой операции

                // The callback delegate is stored in this struct; the same struct instance must
                // stay referenced until decoding ends, which the GC.KeepAlive below ensures.
                var streamInfoEmb = new WinCryptoApi.CMSG_STREAM_INFO
                {
                    cbContent = (int)signature.Length,
                    pfnStreamOutput = StreamOutputCallback
                };

                int msgType = 0;
                // In detached mode the content is not inside the signature, so the decoder is told
                // to expect it separately.
                if (Args.Detached)
                    msgType = WinCryptoApi.CMSG_DETACHED_FLAG;      // он Detached


                using (var hCryptMsg = new WinCryptoApi.SafeCryptMsgHandle(WinCryptoApi.CryptMsgOpenToDecode(
                    WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET |
                    WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                    msgType,
                    0, /* type determined by content*/
                    new IntPtr(0),
                    new IntPtr(0), //данные получаем через callback
                    ref streamInfoEmb)))
                {
                    if (hCryptMsg.Equals(IntPtr.Zero) || hCryptMsg.IsInvalid)
                        throw WinCryptoApi.GetCryptographicException("CryptMsgOpenToDecode");

                    WinCryptoNLogWrapper.InfoFormat("CheckSign: hCryptMsg={0}", hCryptMsg.DangerousGetHandle().ToString("X"));

                    if (Args.Detached)
                    {
                        // Order matters for a detached message: the signature stream carries the
                        // header and must reach the decoder before the content bytes from data.
                        Pkcs7.ProcessMessage(hCryptMsg, signature); //  сперва обрабатываем заголовок контента
                        Pkcs7.ProcessMessage(hCryptMsg, data); //  затем собственно контент
                    }
                    else
                        Pkcs7.ProcessMessage(hCryptMsg, signature); //  весь контент таки в одном последовательном потоке
                    // Keeps the callback delegate reachable until after all ProcessMessage calls,
                    // so the native decoder never invokes a collected delegate.
                    GC.KeepAlive(streamInfoEmb.pfnStreamOutput);

                    WinCryptoNLogWrapper.InfoFormat("CheckSign: PM.");

                    uint bytes = 0;
                    // First call of the usual two-call pattern: a null buffer makes
                    // CryptMsgGetParam report only the required size in bytes.
                    if (!WinCryptoApi.CryptMsgGetParam(
                        hCryptMsg.DangerousGetHandle(),
                        WinCryptoApi.CMSG_SIGNER_CERT_INFO_PARAM,
                        0,
                        new IntPtr(0), //  получить размер параметра для дальнейшего распределения
                        ref bytes))
                        throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(1)");

                    WinCryptoNLogWrapper.InfoFormat("CheckSign: CryptMsgGetParam: cbSignerCertInfo={0}", bytes);

                    // Allocates exactly the reported size; the second call fills it with the
                    // signer certificate info for signer index 0.
                    using (var pSignerCertInfo = new WinCryptoApi.SafeHGlobalHandle((int)bytes))
                    {
                        WinCryptoNLogWrapper.InfoFormat("CheckSign: CryptMsgGetParam: pSignerCertInfo={0}.",
                            pSignerCertInfo.DangerousGetHandle().ToString("X"));

                        if (
                            !WinCryptoApi.CryptMsgGetParam(
                                hCryptMsg.DangerousGetHandle(),
                                WinCryptoApi.CMSG_SIGNER_CERT_INFO_PARAM,
                                0,
                                pSignerCertInfo.DangerousGetHandle(),
                                ref bytes))
                            throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(2)")
                            ;

                        WinCryptoNLogWrapper.InfoFormat("CheckSign: CryptMsgGetParam: pSignerCertInfo.");

                        // Opens a certificate store over the certificates embedded in the decoded
                        // message, so the signer certificate is looked up only there and not in
                        // system stores.
                        using (
                            var hOtherStore =
                                new WinCryptoApi.SafeCertStoreHandle(WinCryptoApi.CertOpenStore(
                                    WinCryptoApi.CERT_STORE_PROV_MSG,
                                    WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET
                                        | WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                                    IntPtr.Zero,
                                    0,
                                    hCryptMsg.DangerousGetHandle())))
                        {
                            if (hOtherStore.Equals(IntPtr.Zero) || hOtherStore.IsInvalid)
                                throw WinCryptoApi.GetCryptographicException("CertOpenStore")
                                ;

                            WinCryptoNLogWrapper.InfoFormat("CheckSign: CertOpenStore: hStore={0}.",
                                hOtherStore.DangerousGetHandle().ToString("X"));

                            // Matches the signer info read above against the message store; an
                            // invalid handle means the signer's certificate is not embedded in the
                            // message, which throws.
                            using (WinCryptoApi.CertHandle hCertContext = WinCryptoApi.CertGetSubjectCertificateFromStore
                                (hOtherStore.DangerousGetHandle(),
                                    WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET |
                                        WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                                    pSignerCertInfo.DangerousGetHandle()))
                                if (!hCertContext.IsInvalid)
                                {
                                    WinCryptoNLogWrapper.InfoFormat(
                                        "CheckSign: CertGetSubjectCertificateFromStore: pSignerCertContext={0}",
                                        hCertContext.DangerousGetHandle().ToString("X"));

                                    // Reads the native CERT_CONTEXT to get pCertInfo, which
                                    // CMSG_CTRL_VERIFY_SIGNATURE needs to pick the public key.
                                    var certContext =
                                        (WinCryptoApi.CERT_CONTEXT)
                                            Marshal.PtrToStructure(hCertContext.DangerousGetHandle(),
                                                typeof(WinCryptoApi.CERT_CONTEXT));

                                    // а этот вызов работает на ура. С CAdES проблемы из-за cQualifiers.
                                    if (
                                        !WinCryptoApi.CryptMsgControl(
                                            hCryptMsg.DangerousGetHandle(),
                                            0,
                                            WinCryptoApi.CMSG_CTRL_VERIFY_SIGNATURE,
                                            certContext.pCertInfo))
                                    {
                                        var ex = WinCryptoApi.GetCryptographicException("CryptMsgControl");
                                        WinCryptoNLogWrapper.InfoFormat("CheckSign: CryptMsgControl: err=[{0}]", ex);
                                        throw ex;
                                    }
                                    WinCryptoNLogWrapper.InfoFormat("CheckSign: CryptMsgControl.");
                                }
                                else
                                    throw WinCryptoApi.GetCryptographicException("CertGetSubjectCertificateFromStore");
                        }
                    }
                }
            }
            finally
            {
                // As in SignData, m_callbackFile is null here for verification, so nothing is
                // closed on this path.
                if (m_callbackFile != null)
                    m_callbackFile.Close();
            }
        }
        #endregion
        /// <summary>
        /// Получить "подпись" из контейнера PKCS7
        /// </summary>
        /// <param name="pkcs7Sig"></param>
        /// <returns></returns>
        public override byte[] GetSignature(Stream pkcs7Sig)
        {
            // Decodes the PKCS7 container and returns the EncryptedHash bytes of signer 0 exactly
            // as CryptoAPI stores them; decoded content is captured in outStm and then discarded.
            // Unlike CreatePkcs7FromSimple, no byte reversal is applied here.
            using (var outStm = new MemoryStream())
            {
                // Gives the decoder's content output a throwaway destination that is disposed with
                // the using block.
                m_callbackFile = outStm;

                var streamInfo = new WinCryptoApi.CMSG_STREAM_INFO
                {
                    cbContent = (int)pkcs7Sig.Length,
                    pfnStreamOutput = StreamOutputCallback
                };

                using (var hCryptMsg = new WinCryptoApi.SafeCryptMsgHandle(WinCryptoApi.CryptMsgOpenToDecode(
                    WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET | WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                    (Args.Detached ? WinCryptoApi.CMSG_DETACHED_FLAG : 0),
                    0, /* type determined by content*/
                    new IntPtr(0),
                    new IntPtr(0),
                    ref streamInfo)))
                {
                    if (hCryptMsg.Equals(IntPtr.Zero) || hCryptMsg.IsInvalid)
                        throw WinCryptoApi.GetCryptographicException("CryptMsgOpenToDecode");

                    WinCryptoNLogWrapper.InfoFormat("GetSimpleFromPkcs7: hCryptMsg={0}", hCryptMsg.DangerousGetHandle().ToString("X"));

                    // pkcs7Sig must be seekable: its Length is read above and it is rewound here
                    // so the whole container is decoded from the start.
                    pkcs7Sig.Seek(0, SeekOrigin.Begin);
                    Pkcs7.ProcessMessage(hCryptMsg, pkcs7Sig);
                    GC.KeepAlive(streamInfo.pfnStreamOutput);

                    uint bytes = 0;
                    // Size query for the CMS signer info of signer index 0, followed by a second
                    // call into a buffer of that size.
                    if (!WinCryptoApi.CryptMsgGetParam(
                        hCryptMsg.DangerousGetHandle(),
                        CMSG_CMS_SIGNER_INFO_PARAM,
                        0,
                        new IntPtr(0), //  получить размер параметра для дальнейшего распределения          
                        ref bytes))
                        throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(1)");

                    using (var pSignerCertInfo = new WinCryptoApi.SafeHGlobalHandle((int)bytes))
                    {
                        WinCryptoNLogWrapper.InfoFormat("GetSignerInfo: CryptMsgGetParam: pSignerCertInfo={0}.",
                            pSignerCertInfo.DangerousGetHandle().ToString("X"));
                        if (
                            !WinCryptoApi.CryptMsgGetParam(
                                hCryptMsg.DangerousGetHandle(),
                                CMSG_CMS_SIGNER_INFO_PARAM,
                                0,
                                pSignerCertInfo.DangerousGetHandle(),
                                ref bytes))
                            throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(2)");

                        var signerInfo = (WinCryptoApi.CMSG_CMS_SIGNER_INFO)Marshal.PtrToStructure(pSignerCertInfo.DangerousGetHandle(),
                            typeof(WinCryptoApi.CMSG_CMS_SIGNER_INFO));
                        // The signature bytes live inside the native buffer, so they are copied
                        // out before pSignerCertInfo is freed at the end of the using block.
                        var encryptedSignature = new byte[signerInfo.EncryptedHash.cbData];
                        Marshal.Copy(signerInfo.EncryptedHash.pbData, encryptedSignature, 0, encryptedSignature.Length);

                        return encryptedSignature;
                    }
                }
            }
        }
		/// <summary>
		/// Сформировать контейнер PKCS7 из "подписи" и хэша
		/// </summary>
		/// <param name="simpleSig"></param>
		/// <param name="simpleHash"></param>
		/// <param name="pkcs7Sig"></param>

		public void CreatePkcs7FromSimple(Stream simpleSig, Stream simpleHash, Stream pkcs7Sig)
        {
            // Signs a small fixed dummy payload with the current certificate and key to get a
            // template container, decodes it, copies its CMS signer info, swaps in the supplied
            // signature and hash, adds the result as a signer, deletes certificate index 0 and
            // writes the re-encoded message to pkcs7Sig.
            using (Stream fakeData = new MemoryStream(new byte[]{0x00, 0x0B, 0x16}))
            using (Stream tmpPkcs7Sig = new MemoryStream())
            {
                // SignData fills tmpPkcs7Sig through the callback; this needs a working provider
                // and key, since the template is a real signature over the dummy data.
                SignData(fakeData, tmpPkcs7Sig);

                using (var outStm = new MemoryStream())
                {
                    // Switches the callback destination from the template stream to a scratch
                    // stream for the decode pass.
                    m_callbackFile = outStm;

                    var streamInfo = new WinCryptoApi.CMSG_STREAM_INFO
                    {
                        cbContent = (int)tmpPkcs7Sig.Length,
                        pfnStreamOutput = StreamOutputCallback
                    };

                    using (var hCryptMsg = new WinCryptoApi.SafeCryptMsgHandle(WinCryptoApi.CryptMsgOpenToDecode(
                        WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET | WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                        (Args.Detached ? WinCryptoApi.CMSG_DETACHED_FLAG : 0),
                        0, /* type determined by content*/
                        new IntPtr(0),
                        new IntPtr(0),
                        ref streamInfo)))
                    {
                        if (hCryptMsg.Equals(IntPtr.Zero) || hCryptMsg.IsInvalid)
                            throw WinCryptoApi.GetCryptographicException("CryptMsgOpenToDecode");

                        WinCryptoNLogWrapper.InfoFormat("CheckSign: hCryptMsg={0}", hCryptMsg.DangerousGetHandle().ToString("X"));

                        // The template was just written, so it is rewound before being fed to the
                        // decoder.
                        tmpPkcs7Sig.Seek(0, SeekOrigin.Begin);
                        Pkcs7.ProcessMessage(hCryptMsg, tmpPkcs7Sig);
                        GC.KeepAlive(streamInfo.pfnStreamOutput);

                        uint bytes = 0;
                        if (!WinCryptoApi.CryptMsgGetParam(
                            hCryptMsg.DangerousGetHandle(),
                            CMSG_CMS_SIGNER_INFO_PARAM,
                            0,
                            new IntPtr(0), //  получить размер параметра для дальнейшего распределения
                            ref bytes))
                            throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(1)");

                        using (var pSignerCertInfo = new WinCryptoApi.SafeHGlobalHandle((int)bytes))
                        {
                            WinCryptoNLogWrapper.InfoFormat("GetSignerInfo: CryptMsgGetParam: pSignerCertInfo={0}.",
                                pSignerCertInfo.DangerousGetHandle().ToString("X"));
                            if (
                                !WinCryptoApi.CryptMsgGetParam(
                                    hCryptMsg.DangerousGetHandle(),
                                    CMSG_CMS_SIGNER_INFO_PARAM,
                                    0,
                                    pSignerCertInfo.DangerousGetHandle(),
                                    ref bytes))
                                throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(2)")
                                ;

                            // This managed copy of the template's signer info keeps the
                            // certificate identity and algorithm fields, and only EncryptedHash
                            // and AuthAttrs are replaced below.
                            var cmsgCmsSignerInfo = (WinCryptoApi.CMSG_CMS_SIGNER_INFO)Marshal.PtrToStructure(pSignerCertInfo.DangerousGetHandle(),
                                typeof(WinCryptoApi.CMSG_CMS_SIGNER_INFO));


                            simpleSig.Seek(0, SeekOrigin.Begin);
                            var encData = WinCryptoSigner.ReadFullStream(simpleSig);

                            // Reverses the signature bytes in place by swapping from both ends;
                            // for {1,2,3,4} the loop runs twice and gives {4,3,2,1}, and for an
                            // odd length the middle byte stays put.
                            for (var i = 0; i < encData.Length / 2; i++)
                            {
                                var d = encData[i];
                                encData[i] = encData[encData.Length - 1 - i];
                                encData[encData.Length - 1 - i] = d;
                            }

                            simpleHash.Seek(0, SeekOrigin.Begin);
                            // The hash bytes go into the message digest attribute unchanged, with
                            // no reversal.
                            var gostHash = WinCryptoSigner.ReadFullStream(simpleHash);

                            using (var encByte = new AutoMarshal(encData))
                            {
                                // encByte owns the unmanaged copy of the reversed signature; it
                                // must outlive the CryptMsgControl call below, which is why that
                                // call sits inside this using block.
                                cmsgCmsSignerInfo.EncryptedHash.pbData = encByte;
                                cmsgCmsSignerInfo.EncryptedHash.cbData = (uint)encData.Length;

                                // isRaw is true here, so the attributes are the content type, this
                                // hash, and the signing time when Args.SigDate is set.
                                var pkcs9Attrs = GetPkcs9Attrs(true, gostHash);
                                cmsgCmsSignerInfo.AuthAttrs.cAttr = (uint)pkcs9Attrs.Length;
                                cmsgCmsSignerInfo.AuthAttrs.rgAttr = new AutoMarshal(pkcs9Attrs);

                                using (var pSignerInfo = new WinCryptoApi.SafeHGlobalHandle(Marshal.SizeOf(cmsgCmsSignerInfo)))
                                {
                                    // The modified struct is copied into unmanaged memory because
                                    // CryptMsgControl takes a pointer to the signer info.
                                    Marshal.StructureToPtr(cmsgCmsSignerInfo, pSignerInfo.DangerousGetHandle(), false);
                                    if (!WinCryptoApi.CryptMsgControl(hCryptMsg.DangerousGetHandle(),
                                        MsgFlags,
                                        CMSG_CTRL_ADD_CMS_SIGNER_INFO,
                                        pSignerInfo.DangerousGetHandle()))
                                        throw WinCryptoApi.GetCryptographicException("CryptMsgControl(1)");

                                    // removeCert is the index of the certificate to delete; 0 is
                                    // written into a native int whose address CMSG_CTRL_DEL_CERT
                                    // receives.
                                    var removeCert = 0;
                                    using (var pSignerCert = new WinCryptoApi.SafeHGlobalHandle(Marshal.SizeOf(removeCert)))
                                    {
                                        Marshal.StructureToPtr(removeCert, pSignerCert.DangerousGetHandle(), true);
                                        if (!WinCryptoApi.CryptMsgControl(hCryptMsg.DangerousGetHandle(),
                                            MsgFlags,
                                            (int)WinCryptoApi.CMSG_CTRL_DEL_CERT,
                                            pSignerCert.DangerousGetHandle()))
                                            throw WinCryptoApi.GetCryptographicException("CryptMsgControl(2)")
                                            ;
                                    }
                                }
                            }

                            // Resets the size before another two-call query, this time for the
                            // whole re-encoded message including the added signer.
                            bytes = 0;
                            if (!WinCryptoApi.CryptMsgGetParam(
                                hCryptMsg.DangerousGetHandle(),
                                WinCryptoApi.CMSG_ENCODED_MESSAGE,
                                0,
                                new IntPtr(0), //  получить размер параметра для дальнейшего распределения
                                ref bytes))
                                throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(1)");

                            using (
                                var pEncMsg = new WinCryptoApi.SafeHGlobalHandle((int)bytes))
                            {
                                WinCryptoNLogWrapper.InfoFormat(
                                    "CreatePkcs7FromSimple: CryptMsgGetParam: pEncMsg={0}.",
                                    pEncMsg.DangerousGetHandle().ToString("X"));
                                if (
                                    !WinCryptoApi.CryptMsgGetParam(
                                        hCryptMsg.DangerousGetHandle(),
                                        WinCryptoApi.CMSG_ENCODED_MESSAGE,
                                        0,
                                        pEncMsg.DangerousGetHandle(),
                                        ref bytes))
                                    throw WinCryptoApi.GetCryptographicException("CryptMsgGetParam(2)")
                                    ;


                                // Copies the encoded message out of native memory and appends it
                                // at pkcs7Sig's current position without rewinding it.
                                var buff = new byte[bytes];
                                Marshal.Copy(pEncMsg.DangerousGetHandle(), buff, 0, (int)bytes);
								pkcs7Sig.Write(buff, 0, buff.Length);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Logs the encode parameters, opens a native message for encoding with the detached flag
        /// taken from Args, and wraps the handle. A zero handle becomes an exception; when the
        /// error text contains that code, the certificate's private key usage period is checked to
        /// choose the message.
        /// </summary>
        protected virtual WinCryptoApi.SafeCryptMsgHandle MsgOpenToEncode(ref WinCryptoApi.CMSG_SIGNED_ENCODE_INFO signedInfo,
                ref WinCryptoApi.CMSG_STREAM_INFO streamInfo)
        {
            WinCryptoNLogWrapper.InfoFormat("MsgOpenToEncode: signedInfo=({0},{1},{2},{3},{4},{5},{6},{7},{8}).",
                signedInfo.cAttrCertEncoded, signedInfo.cCertEncoded, signedInfo.cCrlEncoded, signedInfo.cSigners,
                signedInfo.cbSize, signedInfo.rgAttrCertEncoded.ToString("X"),
                signedInfo.rgCertEncoded.ToString("X"),
                         signedInfo.rgCrlEncoded.ToString("X"),
                signedInfo.rgSigners.ToString("X"));

            WinCryptoNLogWrapper.InfoFormat("MsgOpenToEncode: streamInfo=({0},{1}).", streamInfo.cbContent,
                streamInfo.pvArg.ToString("X"));

            // MsgFlags is always included, and the detached flag is added only when Args.Detached
            // is set.
            var val = WinCryptoApi.CryptMsgOpenToEncode(
                WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET |
                WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                MsgFlags | (Args.Detached ? WinCryptoApi.CMSG_DETACHED_FLAG : 0),
                2,
                ref signedInfo,
                null,
                ref streamInfo);

            if (val.Equals(IntPtr.Zero))
            {
                var ex = WinCryptoApi.GetCryptographicException("CryptMsgOpenToEncode");
                // Only this error code gets the expiry diagnosis; any other failure is rethrown
                // below unchanged.
                if (ex.Message.Contains("80090010"))
                {
                    DateTime d1, d2;
                    if (TryGetPrivateKeyUsagePeriod(Args.Certificate, out d1, out d2))
                    {
                        // The private key period is still running (d2 after now), so the message
                        // points to the key container itself instead of the key's period.
                        if (d2 > DateTime.Now)
                            throw new SoftCryptographicException(
                                LocalizableResources.Вероятно_срок_действия_КОНТЕЙНЕРА_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_ключа_);

                        // Here the private key period already ended, and its end date d2 is
                        // included in the message.
                        throw new SoftCryptographicException(String.Format(LocalizableResources.Вероятно_срок_действия_закрытого_ключа_истёк___0____Протестируйте_контейнер_закрытого_ключа_, d2));
                    }
                    // No usage period could be read, so a general expiry hint is raised with the
                    // original exception attached as inner.
                    throw new SoftCryptographicException(
                        LocalizableResources.WinCryptoTypeSignPkcs7_MsgOpenToEncode_Вероятно_срок_действия_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_ключа_, ex);
                }
                throw ex;
            }
            return new WinCryptoApi.SafeCryptMsgHandle(val);
        }

        #region Случайности

        //Callback для  CryptMsgOpenToEncode и CryptMsgOpenToDecode
        private bool StreamOutputCallback(IntPtr pvArg, IntPtr pbData, int cbData, bool fFinal)
        {
            // Invoked by CryptoAPI for each output chunk during encode or decode; returning true
            // lets processing continue.
            WinCryptoNLogWrapper.InfoFormat("WinCryptoService: StreamOutputCallback:");

            // A null destination means this operation discards output, or the final chunk already
            // arrived.
            if (m_callbackFile == null)
                return true;

            WinCryptoNLogWrapper.InfoFormat("WinCryptoService: StreamOutputCallback: pbData={0}. cbData={1}. fFinal={2}.", pbData.ToString("X"), cbData, fFinal);

            // cbData may be 0, so the copy is skipped then and a zero-length write is made.
            var buff = new byte[cbData];
            if (cbData > 0)
                Marshal.Copy(pbData, buff, 0, cbData);
            m_callbackFile.Write(buff, 0, cbData);
            // After the final chunk the stream is flushed and detached, so later calls drop their
            // data and the callers' finally blocks do not close it.
            if (fFinal)
            {
                m_callbackFile.Flush();
                m_callbackFile = null; //для  CryptMsgOpenToDecode и CryptMsgOpenToEncode
            }

            return true;
        }
        /// <summary>
        /// Builds the certificate chain for cert without revocation checks and turns it into native
        /// certificate contexts, then picks which encoded certificates to embed based on
        /// Args.CertInclude. Element 0 of the result is always the signer's certificate.
        /// </summary>
        private void GetCertContexts(X509Certificate2 cert, out WinCryptoApi.CERT_CONTEXT[] certContexts,
            out WinCryptoApi.BLOB[] certBlobs)
        {
            //  получение цепочки сертификатов
            var chain = new X509Chain { ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck } };
            // The Build result is ignored; only ChainElements and ChainStatus are checked below.
            chain.Build(cert);

            // Only the first status entry is checked for PartialChain; an incomplete chain falls
            // back to a single certificate.
            if ((chain.ChainElements.Count == 0) ||
                (chain.ChainStatus.Length > 0 && (chain.ChainStatus[0].Status & X509ChainStatusFlags.PartialChain) == X509ChainStatusFlags.PartialChain))
            {
                //  в случае неполной цепочки используется переданный сертификат
                var certs = new X509Certificate2[1];
                // Takes the end certificate chain element 0 when present, and the caller's
                // certificate only when the chain is empty.
                if (chain.ChainElements.Count > 0)
                {
                    var certss = new X509ChainElement[chain.ChainElements.Count];
                    chain.ChainElements.CopyTo(certss, 0);
                    certs[0] = certss[0].Certificate;
                }
                else
                    certs[0] = cert;
                certContexts = new WinCryptoApi.CERT_CONTEXT[1];
                certContexts[0] = (WinCryptoApi.CERT_CONTEXT)Marshal.PtrToStructure(certs[0].Handle, typeof(WinCryptoApi.CERT_CONTEXT));
            }
            else
            {
                //  при построении цепочки следует учесть возможность возврата нескольких цепочек сертификатов
                var chainElements = new X509ChainElement[chain.ChainElements.Count];
                // A complete chain gives one context per element in chain order, so a leaf,
                // intermediate and root chain gives three contexts with the leaf first.
                chain.ChainElements.CopyTo(chainElements, 0);
                var chainCertificates = new X509Certificate2[chainElements.Length];
                for (var i = 0; i < chainElements.Length; i++)
                    chainCertificates[i] = chainElements[i].Certificate;

                //  определяем используемые при подписи сертификаты
                certContexts = new WinCryptoApi.CERT_CONTEXT[chainCertificates.Length];
                // Each Handle points at a native CERT_CONTEXT that is read into a managed struct;
                // the pointers inside still refer to the certificate's native memory.
                for (var i = 0; i < chainCertificates.Length; i++)
                    certContexts[i] = (WinCryptoApi.CERT_CONTEXT)Marshal.PtrToStructure(chainCertificates[i].Handle, typeof(WinCryptoApi.CERT_CONTEXT));
            }

            // For the three-certificate chain above, All yields three blobs, Signer yields only
            // the leaf, and None or any other value yields none.
            switch (Args.CertInclude)
            {
                case (WinCryptoArgs.TypeCertsInclude.All):
                    certBlobs = new WinCryptoApi.BLOB[certContexts.Length];
                    for (var i = 0; i < certContexts.Length; i++)
                    {
                        // The blob points at the certificate's own encoded bytes instead of
                        // copying them.
                        certBlobs[i].cbData = (uint)certContexts[i].cbCertEncoded;
                        certBlobs[i].pbData = certContexts[i].pbCertEncoded;
                    }
                    break;
                case (WinCryptoArgs.TypeCertsInclude.Signer):
                    certBlobs = new WinCryptoApi.BLOB[1];
                    for (var i = 0; i < 1; i++)
                    {
                        certBlobs[i].cbData = (uint)certContexts[i].cbCertEncoded;
                        certBlobs[i].pbData = certContexts[i].pbCertEncoded;
                    }
                    break;
                case (WinCryptoArgs.TypeCertsInclude.None):
                    certBlobs = new WinCryptoApi.BLOB[0];
                    break;
                default:
                    certBlobs = new WinCryptoApi.BLOB[0];
                    break;
            }
        }

        /// <summary>
        /// Describes a message with exactly one signer and the chosen certificates in unmanaged
        /// memory, then runs Encode while that memory is still allocated.
        /// </summary>
        private void SignedInfo(Stream data, WinCryptoApi.CMSG_SIGNER_ENCODE_INFO signerInfo, WinCryptoApi.BLOB[] certBlobs)
        {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoTypeSignPkcs7: {0}Sign: cert={1}-{2}. keyspec={3}. halg={4}-{5}.",
                Environment.NewLine, Args.Certificate.SerialNumber, Args.Certificate.Subject, (int)CryptoProvider.CryptoKeyProvInfo.dwKeySpec,
                Args.Certificate.SignatureAlgorithm.Value, Args.Certificate.SignatureAlgorithm.FriendlyName);

            var signedEncodeInfo = new WinCryptoApi.CMSG_SIGNED_ENCODE_INFO();
            signedEncodeInfo.cbSize = Marshal.SizeOf(signedEncodeInfo);
            // соответственно одно кол-во подписантов, они же сертификаты подписантов
            signedEncodeInfo.cSigners = 1;
            // The signer struct is marshalled into memory owned by this using block, so Encode
            // must finish before the block ends.
            using (var pSignerInfo = new WinCryptoApi.SafeHGlobalHandle(Marshal.SizeOf(signerInfo)))
            {
                Marshal.StructureToPtr(signerInfo, pSignerInfo.DangerousGetHandle(), false);
                signedEncodeInfo.rgSigners = pSignerInfo.DangerousGetHandle();

                if (certBlobs.Length > 0)
                {
                    signedEncodeInfo.cCertEncoded = certBlobs.Length;
                    // One block holds all blobs back to back; blob i goes at offset i times the
                    // struct size, for example 0, 16 and 32 when the struct is 16 bytes.
                    using (var pCertBlobs = new WinCryptoApi.SafeHGlobalHandle(Marshal.SizeOf(certBlobs[0]) * certBlobs.Length))
                    {
                        for (var i = 0; i < certBlobs.Length; i++)
                        {
                            Marshal.StructureToPtr(certBlobs[i],
                                new IntPtr(pCertBlobs.DangerousGetHandle().ToInt64() +
                                           (Marshal.SizeOf(certBlobs[i]) * i)), false);
                        }
                        signedEncodeInfo.rgCertEncoded = pCertBlobs.DangerousGetHandle();
                        // Called inside the using so rgCertEncoded remains valid for the whole
                        // encoding run.
                        Encode(data, ref signedEncodeInfo);
                    }
                }
                else
                {
                    // With no certificates to embed, a zero count and null pointer are passed to
                    // the encoder.
                    signedEncodeInfo.cCertEncoded = 0;
                    signedEncodeInfo.rgCertEncoded = IntPtr.Zero;
                    Encode(data, ref signedEncodeInfo);
                }
            }
        }

        /// <summary>
        /// Streams data through a newly opened encode message; the output arrives through
        /// StreamOutputCallback into whatever m_callbackFile holds, which SignData sets to the
        /// signature stream.
        /// </summary>
        private void Encode(Stream data, ref WinCryptoApi.CMSG_SIGNED_ENCODE_INFO signedInfo)
        {
            // data must support Length, since the full content size is declared to the encoder
            // before streaming starts.
            var streamInfo = new WinCryptoApi.CMSG_STREAM_INFO
            {
                cbContent = (int)data.Length, // Размер файла
                pfnStreamOutput = StreamOutputCallback // функция, принимающая сгенерированный контент
            };

            // Disposing the handle closes the message after ProcessMessage has fed all of data.
            using (var hCryptMsg = MsgOpenToEncode(ref signedInfo, ref streamInfo))
                Pkcs7.ProcessMessage(hCryptMsg, data);
            // Keeps the callback delegate alive until encoding, including the close of the message
            // handle, has finished.
            GC.KeepAlive(streamInfo.pfnStreamOutput);
        }
        /// <summary>
        /// ASN.1-encodes a native structure of the given type with CryptEncodeObject, using a size
        /// query then a filled buffer, and returns a managed copy of the encoded bytes.
        /// </summary>
        private byte[] EncodeObject(string type, IntPtr obj)
        {
            // получаем размер
            uint cbEncoded = 0;
            if (!WinCryptoApi.CryptEncodeObject(WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET | WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509, type, obj, IntPtr.Zero, ref cbEncoded))
                throw WinCryptoApi.GetCryptographicException("CryptEncodeObject(0)");

            using (var pCryptBlob = new WinCryptoApi.SafeHGlobalHandle((int)cbEncoded))
            {
                if (!WinCryptoApi.CryptEncodeObject(
                    WinCryptoApi.MSG_ASN_ENCODING_TYPE_PKCS_INTERNET | WinCryptoApi.MSG_ASN_ENCODING_TYPE_X509,
                    type, obj, pCryptBlob.DangerousGetHandle(), ref cbEncoded))
                    throw WinCryptoApi.GetCryptographicException("CryptEncodeObject(1)");

                var buff = new byte[cbEncoded];
                Marshal.Copy(pCryptBlob.DangerousGetHandle(), buff, 0, buff.Length);
                return buff;
            }
        }
        /// <summary>
        /// Builds up to three authenticated attributes in a fixed order: content type, then signing
        /// time, then message digest. isRaw adds the content type, and the digest too when hash is
        /// not null; SigDate adds the signing time. Returns null when isRaw is false and no SigDate
        /// is set.
        /// </summary>
        private WinCryptoApi.CRYPT_ATTRIBUTE[] GetPkcs9Attrs(bool isRaw, byte[] hash = null)
        {
            // c is the index of the last filled slot, moved forward before each attribute, so
            // filled attributes are packed without gaps.
            int c = -1;

            int isSigTime = Args.SigDate.HasValue ? 1 : 0;
            int isMessageDigest = hash != null && isRaw ? 1 : 0;
            int isContenType = isRaw ? 1 : 0;
            // With isRaw false the digest is skipped even if a hash is passed, so only the signing
            // time could remain.
            if (!isRaw && isSigTime == 0)
                return null;

            // Sized by the flags: isRaw with a hash and a SigDate gives 3 slots, isRaw with no
            // hash and no SigDate gives 1.
            var sigAttrs = new WinCryptoApi.CRYPT_ATTRIBUTE[isContenType + isSigTime + isMessageDigest];
            if (isContenType > 0)
            {
                c++;
                // The value below is already encoded as a fixed byte sequence and is stored as the
                // attribute's single value.
                sigAttrs[c].pszObjId = "1.2.840.113549.1.9.3";
                sigAttrs[c].cValue = 1;   //  Value
                var vb = new byte[] {
                    0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x07, 0x01
                };
                sigAttrs[c].rgValue = new AutoMarshal(new[] { new WinCryptoApi.BLOB((uint)vb.Length, new AutoMarshal(vb)) });
            }

            if (isSigTime > 0)
            {
                c++;
                // Pkcs9SigningTime produces the encoded attribute value in RawData, and its Oid
                // supplies the attribute identifier.
                var st = new Pkcs9SigningTime(Args.SigDate.Value);
                sigAttrs[c].pszObjId = st.Oid.Value;
                sigAttrs[c].cValue = 1;   //  Value
                sigAttrs[c].rgValue = new AutoMarshal((new WinCryptoApi.BLOB[]{
                    new WinCryptoApi.BLOB((uint)st.RawData.Length,  new AutoMarshal(st.RawData))}));
            }
            if (isMessageDigest > 0)
            {
                c++;
                sigAttrs[c].pszObjId = "1.2.840.113549.1.9.4";
                sigAttrs[c].cValue = 1;
                // The value is a fixed first byte, then the hash length in one byte, then the
                // hash; a 32-byte hash gives a 34-byte array with hb[1] = 32.
                var hb = new byte[2 + hash.Length];
                hb[0] = 0x04;
                hb[1] = (byte) hash.Length;
                Array.Copy(hash, 0, hb, 2, hash.Length);

                sigAttrs[c].rgValue = new AutoMarshal((new WinCryptoApi.BLOB[]{
                    new WinCryptoApi.BLOB((uint)hb.Length,  new AutoMarshal(hb))}));
            }

            // Every slot is filled because the array size equals the number of flags set.
            return sigAttrs;
        }
		#endregion
	}
}
