/*
 * Declares Win32 CryptoAPI and CMS message interop: constants and error codes, P/Invoke signatures
 * for advapi32, crypt32 and kernel32, marshaling layouts for the native structures, and SafeHandle
 * subclasses that each free one kind of native handle. Three lookup tables chain together: a
 * public-key algorithm OID maps to a signature OID, that maps to a hash OID, and an OID maps to an
 * XML-signature algorithm URI. Failed native calls become exceptions. The thread's last Win32
 * error is read, the system message is formatted, and a localized hint is added for known codes. A
 * smart-card cancellation throws a separate exception type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32.SafeHandles;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;


namespace Allabex.WinCrypto
{
    /// <summary>
    /// Every member is a constant, a static property, field or method, an extern declaration or a
    /// nested type, so nothing here depends on an instance.
    /// </summary>
    [ComVisible(false)]
    public class WinCryptoApi
    {
        /// <summary>
        /// Encoding-type flags combine by OR: MY_TYPE is 1 | 65536 = 65537, which lets one call
        /// accept both X.509 and PKCS #7 ASN.1 encodings.
        /// </summary>
        public const int X509_ASN_ENCODING = 1;                  
        public const int PKCS_7_ASN_ENCODING = 65536;
        public const int MY_TYPE = X509_ASN_ENCODING | PKCS_7_ASN_ENCODING;
        public const int CMSG_SIGNED = 2;
        public const int CMSG_DETACHED_FLAG = 4;
        public const int AT_KEYEXCHANGE = 1;
        public const int AT_SIGNATURE = 2;
        /// <summary>
        /// PKCS #9 signing-time attribute OID, as found among a signer's authenticated attributes.
        /// </summary>
        public const string szOID_RSA_signingTime = "1.2.840.113549.1.9.5";
        public const int CMSG_CTRL_VERIFY_SIGNATURE = 1;
        /// <summary>
        /// CMSG_CERT_PARAM with an index yields one encoded certificate. CMSG_CERT_COUNT_PARAM
        /// yields a single DWORD, which is why CryptMsgGetParamCount exists.
        /// </summary>
        public const int CMSG_CERT_PARAM = 12;
        public const int CMSG_SIGNER_CERT_INFO_PARAM = 7;
        public const int CMSG_CERT_COUNT_PARAM = 11;
        /// <summary>
        /// Passed as an integer to CertOpenStore, whose provider parameter is declared int here.
        /// With a message handle as pvPara, it opens the certificates carried in a CMS message.
        /// </summary>
        public const int CERT_STORE_PROV_MSG = 1;
        public const int CERT_CLOSE_STORE_FORCE_FLAG = 1;
        public const int CMSG_CONTENT_PARAM = 2;
        /// <summary>
        /// CRYPT_FIRST restarts an enumeration and CRYPT_NEXT continues it. With PP_ENUMALGS,
        /// CryptGetProvParam returns one PROV_ENUMALGS per call until it fails with
        /// ERROR_NO_MORE_ITEMS.
        /// </summary>
        public const int CRYPT_FIRST = 1;
        public const int CRYPT_NEXT = 2;
        public const int PP_ENUMALGS = 1;
        /// <summary>
        /// Key kinds and group filters for CryptFindOIDInfo: look up by OID string or by ALG_ID,
        /// restricted to hash or signature algorithms.
        /// </summary>
        public const int CRYPT_OID_INFO_OID_KEY = 1;
        public const int CRYPT_OID_INFO_ALGID_KEY = 3;
        public const int CRYPT_HASH_ALG_OID_GROUP_ID = 1;
        public const int CRYPT_SIGN_ALG_OID_GROUP_ID = 4;
        public const int CERT_KEY_PROV_INFO_PROP_ID = 2;
        /// <summary>
        /// HRESULTs above int.MaxValue are cast unchecked, so they become negative ints. That lets
        /// them equal the int from Marshal.GetLastWin32Error and serve as case labels in
        /// GetCryptographicException.
        /// </summary>
        public const int CRYPT_E_NOT_FOUND = unchecked((int)0x80092004);
        public const int CRYPT_E_HASH_VALUE = unchecked((int)0x80091007);
        public const int NTE_BAD_SIGNATURE = unchecked((int)0x80090006);
        public const int NTE_BAD_ALGID = unchecked((int)0x80090008);
        public const int CRYPT_E_UNKNOWN_ALGO = unchecked((int)0x80091002);
        public const int NTE_NO_KEY = unchecked((int)0x8009000D);
        public const int NTE_BAD_PUBLIC_KEY = unchecked((int)0x80090015);
        public const int SCARD_W_CANCELLED_BY_USER = unchecked((int)0x8010006E);
        /// <summary>
        /// Plain Win32 codes; ERROR_NO_MORE_ITEMS is the failure that ends provider and algorithm
        /// enumerations.
        /// </summary>
        public const int ERROR_NO_MORE_ITEMS = 259;
        public const int ERROR_FUNCTION_FAILED = 1627;
        /// <summary>
        /// ALG_ID class bits: 4 &lt;&lt; 13 is 0x8000 for hashes and 1 &lt;&lt; 13 is 0x2000 for
        /// signatures. CALG_GR3411 below ORs a sub-id into the hash class.
        /// </summary>
        public const uint ALG_CLASS_HASH = (4 << 13);
        public const uint ALG_CLASS_SIGNATURE = (1 << 13);
        /// <summary>
        /// Parameter ids for CryptGetHashParam and CryptSetHashParam: HP_HASHSIZE gives the digest
        /// length, and HP_HASHVAL reads or replaces the digest.
        /// </summary>
        public const uint HP_HASHSIZE = 4;
        public const uint HP_HASHVAL = 2;
        /// <summary>
        /// Flags for CERT_CHAIN_ENGINE_CONFIG.dwFlags and for CertGetCertificateChain's dwFlags.
        /// </summary>
        public const uint CERT_CHAIN_CACHE_END_CERT = 0x00000001;
        public const uint CERT_CHAIN_ENABLE_CACHE_AUTO_UPDATE = 0x00000010;
        public const uint USAGE_MATCH_TYPE_AND = 0x00000000;
        public const uint CERT_CHAIN_TIMESTAMP_TIME = 0x00000200;
        public const uint CERT_CHAIN_REVOCATION_CHECK_END_CERT = 0x10000000;
        /// <summary>
        /// These two are uint, unlike the int error constants above, so comparing them with a
        /// GetLastWin32Error value needs a cast.
        /// </summary>
        public const uint SEC_E_CONTEXT_EXPIRED = 0x80090317;
        /// <summary>
        /// With this flag, CryptDecodeObjectEx allocates the output itself with LocalAlloc and
        /// writes the pointer to pvStructInfo. That memory is freed with LocalFree, which is what
        /// SafeHandle.Release below calls by default.
        /// </summary>
        public const uint CRYPT_DECODE_ALLOC_FLAG = 0x00008000;
        public const uint ERROR_NDIS_INVALID_OID = 0x80340017;
        public const uint CERT_NAME_SIMPLE_DISPLAY_TYPE = 4;
        public const uint CRYPT_MACHINE_KEYSET = (32);

        /// <summary>
        /// Opens a provider context without a key container. This is enough for hashing and
        /// public-key verification, but not for private-key signing.
        /// </summary>
        public const uint CRYPT_VERIFYCONTEXT = (0xF0000000);

        /// <summary>
        /// CryptMsgControl actions and CryptMsgGetParam ids for adding or deleting signers and
        /// certificates and for reading signer info. CMSG_ENCODED_MESSAGE returns the whole encoded
        /// message.
        /// </summary>
        public const uint CMSG_CTRL_ADD_CMS_SIGNER_INFO = 20;
        public const uint CMSG_CTRL_DEL_SIGNER = 7;
        public const uint CMSG_CMS_SIGNER_INFO_PARAM = 39;
        public const uint CMSG_SIGNER_INFO_PARAM = 6;

        public const uint CMSG_CTRL_ADD_SIGNER = 6;
        public const uint CMSG_CTRL_ADD_CERT = 10;

        public const uint CMSG_CTRL_DEL_CERT = 11;

        public const uint CMSG_ENCODED_MESSAGE = 29;

        public const uint CPCMSG_CADES_DISABLE = 0x00000200;

        /// <summary>
        /// Типы кодирования сообщений: PKCS_7_ASN_ENCODING | X509_ASN_ENCODING.
        /// </summary>
        public const int MSG_ASN_ENCODING_TYPE_PKCS_INTERNET = PKCS_7_ASN_ENCODING;
        /// <summary>
        /// Same values as X509_ASN_ENCODING and PKCS_7_ASN_ENCODING, so MY_ENCODING_TYPE equals
        /// MY_TYPE (65537).
        /// </summary>
        public const int MSG_ASN_ENCODING_TYPE_X509 = X509_ASN_ENCODING;
        public const int MY_ENCODING_TYPE = MSG_ASN_ENCODING_TYPE_PKCS_INTERNET | MSG_ASN_ENCODING_TYPE_X509;

        /// <summary>
        /// Параметры CryptMsgGetParam.
        /// </summary>
        public enum CryptMsgParamType : uint
        {
            /// <summary>
            /// Typed copies of the uint constants above; cast to uint when passing them to
            /// CryptMsgGetParam.
            /// </summary>
            CMSG_CERT_COUNT_PARAM = 11,
            CMSG_CERT_PARAM = 12,
            CMSG_ENCODED_MESSAGE = 29
        }

        /// <summary>
        /// Действия CryptMsgControl.
        /// </summary>
        public enum CryptMsgControlType
        {
            CMSG_CTRL_ADD_CERT = 10,
            CMSG_CTRL_DEL_CERT = 11
        }

        /// <summary>
        /// Типы кодирования сертификатов и сообщений.
        /// </summary>
        [Flags]
        public enum AnsiEncodingType
        {
            /// <summary>
            /// Combine with |: X509_ASN_ENCODING | PKCS_7_ASN_ENCODING is 0x00010001.
            /// </summary>
            X509_ASN_ENCODING = 0x00000001,
            PKCS_7_ASN_ENCODING = 0x00010000
        }

        /// <summary>
        /// 0x8000 | 30 = 0x801E, an ALG_ID in the hash class, as passed to CryptCreateHash.
        /// </summary>
        public const int CALG_GR3411 = (int)(ALG_CLASS_HASH | 30);

        /// <summary>
        /// OIDs come in three roles: bare hash OIDs, signature OIDs pairing a hash with a key
        /// algorithm (named with _W_), and public-key OIDs. The dictionaries below link the three
        /// roles.
        /// </summary>
        public const string OID_SHA1 = "1.3.14.3.2.26";

        public const string OID_RSA_W_SHA1 = "1.2.840.113549.1.1.5";

        public const string OID_RSA = "1.2.840.113549.1.1.1";

        public const string OID_GOST_R3411 = "1.2.643.2.2.9";

        public const string OID_GOST_R3411_W_R3410EL = "1.2.643.2.2.3";

        public const string OID_GOST_R3410EL = "1.2.643.2.2.19";

        public const string OID_GOST_R3411_12_256 = "1.2.643.7.1.1.2.2";

        public const string OID_GOST_R3411_12_256_W_R3410 = "1.2.643.7.1.1.3.2";

        public const string OID_GOST_R3410_12_256 = "1.2.643.7.1.1.1.1";

        public const string OID_GOST_R3411_12_512 = "1.2.643.7.1.1.2.3";

        public const string OID_GOST_R3411_12_512_W_R3410 = "1.2.643.7.1.1.3.3";

        public const string OID_GOST_R3410_12_512 = "1.2.643.7.1.1.1.2";

        /// <summary>
        /// Maps a hash or signature OID to its XML-signature algorithm URI. A new dictionary is
        /// built on every get, so a caller may change its copy freely, but reading the property
        /// inside a loop allocates each time. Public-key OIDs such as OID_RSA have no entry, so the
        /// indexer throws KeyNotFoundException for them.
        /// </summary>
        public static Dictionary<string, string> UriByOid
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { WinCryptoApi.OID_SHA1, "http://www.w3.org/2000/09/xmldsig#sha1" },
                    { WinCryptoApi.OID_RSA_W_SHA1, "http://www.w3.org/2000/09/xmldsig#rsa-sha1" },
                    { WinCryptoApi.OID_GOST_R3411, "http://www.w3.org/2001/04/xmldsig-more#gostr3411" },
                    { WinCryptoApi.OID_GOST_R3411_W_R3410EL, "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411" },
                    { WinCryptoApi.OID_GOST_R3411_12_256, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256" },
                    { WinCryptoApi.OID_GOST_R3411_12_512, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-512" },
                    { WinCryptoApi.OID_GOST_R3411_12_256_W_R3410, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256" },
                    { WinCryptoApi.OID_GOST_R3411_12_512_W_R3410, "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512" }
                };
            }
        }

        /// <summary>
        /// Maps a signature OID to its hash OID. For example, OID_GOST_R3410_12_512 gives
        /// OID_GOST_R3411_12_512_W_R3410 in SignAlgByPubAlg, then OID_GOST_R3411_12_512 here, then
        /// the gostr34112012-512 URI in UriByOid. Each get returns a fresh dictionary.
        /// </summary>
        public static Dictionary<string, string> HashAlgBySignAlg
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { WinCryptoApi.OID_RSA_W_SHA1, WinCryptoApi.OID_SHA1 },
                    { WinCryptoApi.OID_GOST_R3411_W_R3410EL, WinCryptoApi.OID_GOST_R3411 },
                    { WinCryptoApi.OID_GOST_R3411_12_256_W_R3410, WinCryptoApi.OID_GOST_R3411_12_256 },
                    { WinCryptoApi.OID_GOST_R3411_12_512_W_R3410, WinCryptoApi.OID_GOST_R3411_12_512 }
                };
            }
        }

        /// <summary>
        /// Maps a certificate's public-key OID to the signature OID used with it. An RSA key always
        /// maps to RSA with SHA-1, since OID_RSA has only that one entry.
        /// </summary>
        public static Dictionary<string, string> SignAlgByPubAlg
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { WinCryptoApi.OID_RSA, WinCryptoApi.OID_RSA_W_SHA1 },
                    { WinCryptoApi.OID_GOST_R3410EL, WinCryptoApi.OID_GOST_R3411_W_R3410EL },
                    { WinCryptoApi.OID_GOST_R3410_12_256, WinCryptoApi.OID_GOST_R3411_12_256_W_R3410 },
                    { WinCryptoApi.OID_GOST_R3410_12_512, WinCryptoApi.OID_GOST_R3411_12_512_W_R3410 }
                };
            }
        }

        /// <summary>
        /// With this IntPtr overload, the caller owns the context and must pass it to
        /// CryptReleaseContext. CharSet.Auto lets the runtime bind the Unicode entry point.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true, CharSet=CharSet.Auto, EntryPoint="CryptAcquireContext")]
        [ComVisible(false)]
        public static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

        /// <summary>
        /// Here the marshaler stores the context in the SafeProvHandle, whose ReleaseHandle calls
        /// CryptReleaseContext when it is disposed or finalized.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true, CharSet=CharSet.Auto, EntryPoint="CryptAcquireContext")]
        [ComVisible(false)]
        public static extern bool CryptAcquireContext(ref SafeProvHandle hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

        /// <summary>
        /// Returns IntPtr.Zero on failure; SafeCryptMsgHandle can own the result. The signer arrays
        /// referenced by the encode info, and the stream callback delegate, must stay alive until
        /// the message is closed.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgOpenToEncode")]
        [ComVisible(false)]
        public static extern IntPtr CryptMsgOpenToEncode(int dwMsgEncodingType, int dwFlags, int dwMsgType, ref CMSG_SIGNED_ENCODE_INFO pvMsgEncodeInfo, string pszInnerContentObjID, ref CMSG_STREAM_INFO pStreamInfo);

        /// <summary>
        /// When the stream info carries a callback, CryptMsgUpdate passes decoded content to that
        /// delegate instead of holding it in the message.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgOpenToDecode")]
        [ComVisible(false)]
        public static extern IntPtr CryptMsgOpenToDecode(int dwMsgEncodingType, int dwFlags, int dwMsgType, IntPtr hCryptProv, IntPtr pRecipientInfo, ref CMSG_STREAM_INFO pStreamInfo);

        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgClose")]
        [ComVisible(false)]
        public static extern bool CryptMsgClose(IntPtr hCryptMsg);

        /// <summary>
        /// fFinal must be true on the last call; only after that can the finished message's
        /// parameters be read.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgUpdate")]
        [ComVisible(false)]
        public static extern bool CryptMsgUpdate(IntPtr hCryptMsg, byte[] pbData, int cbData, bool fFinal);

        /// <summary>
        /// Same native call for data already in unmanaged memory; cbData counts bytes from pbData.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgUpdate")]
        [ComVisible(false)]
        public static extern bool CryptMsgUpdate(IntPtr hCryptMsg, IntPtr pbData, int cbData, bool fFinal);

        /// <summary>
        /// Usually called twice. The first call passes pvData = IntPtr.Zero to learn the size in
        /// pcbData, and the second passes a buffer of that size. A buffer that is too small makes
        /// the call fail and writes the required size back.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgGetParam")]
        [ComVisible(false)]
        public static extern bool CryptMsgGetParam([In] IntPtr hCryptMsg, [In] uint dwParamType, [In] uint dwIndex, [In, Out] IntPtr pvData, [In, Out] ref uint pcbData);

        /// <summary>
        /// Same native function bound again with a ref uint output, for DWORD-valued parameters
        /// such as CMSG_CERT_COUNT_PARAM. pcbData should hold 4, the size of that DWORD.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgGetParam")]
        [ComVisible(false)]
        public static extern bool CryptMsgGetParamCount([In] IntPtr hCryptMsg, [In] uint dwParamType, [In] uint dwIndex, [In, Out] ref uint count, [In, Out] ref uint pcbData);

        /// <summary>
        /// pdwDataLen is in/out: it gives the buffer size and receives the number of bytes written.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true, EntryPoint="CryptGetHashParam")]
        [ComVisible(false)]
        public static extern bool CryptGetHashParam([In] IntPtr hHash, [In] uint dwParam, [In, Out] IntPtr pbData, [In, Out] ref uint pdwDataLen, [In] uint dwFlags);

        /// <summary>
        /// With HP_HASHVAL this replaces the hash value, so a precomputed digest can be signed
        /// without hashing the data.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true, EntryPoint="CryptSetHashParam")]
        [ComVisible(false)]
        public static extern bool CryptSetHashParam([In] IntPtr hHash, [In] uint dwParam, [In, Out] IntPtr pbData, [In] uint dwFlags);

        /// <summary>
        /// pvCtrlPara points to whatever the chosen action expects, for example a BLOB holding the
        /// encoded certificate for CMSG_CTRL_ADD_CERT.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CryptMsgControl")]
        [ComVisible(false)]
        public static extern bool CryptMsgControl(IntPtr hCryptMsg, int dwFlags, int dwCtrlType, IntPtr pvCtrlPara);

        [DllImport("advapi32.dll", SetLastError=true, EntryPoint="CryptReleaseContext")]
        [ComVisible(false)]
        public static extern bool CryptReleaseContext(IntPtr hProv, int dwFlags);

        /// <summary>
        /// crypt32 copies the encoded bytes into a new context, which must be freed with
        /// CertFreeCertificateContext, for example through CertHandle.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CertCreateCertificateContext")]
        [ComVisible(false)]
        public static extern IntPtr CertCreateCertificateContext(int dwCertEncodingType, IntPtr pbCertEncoded, int cbCertEncoded);

        [DllImport("crypt32.dll", SetLastError=true, EntryPoint="CertFreeCertificateContext")]
        [ComVisible(false)]
        public static extern bool CertFreeCertificateContext(IntPtr pCertContext);

        /// <summary>
        /// The provider is an int rather than a string pointer, so only predefined numeric
        /// providers such as CERT_STORE_PROV_MSG can be named.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true, EntryPoint = "CertOpenStore")]
        [ComVisible(false)]
        public static extern IntPtr CertOpenStore(int lpszStoreProvider, int dwMsgAndCertEncodingType, IntPtr hCryptProv, int dwFlags, IntPtr pvPara);

        /// <summary>
        /// Returns a CertHandle, so disposing the result frees the context. A failed lookup yields
        /// a handle whose IsInvalid is true.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true, EntryPoint = "CertGetSubjectCertificateFromStore")]
        [ComVisible(false)]
        public static extern CertHandle CertGetSubjectCertificateFromStore(IntPtr hCertStore, int dwCertEncodingType, IntPtr pCertId);

        [DllImport("crypt32.dll", SetLastError = true, EntryPoint = "CertCloseStore")]
        [ComVisible(false)]
        public static extern bool CertCloseStore(IntPtr hCertStore, int dwFlags);

        /// <summary>
        /// Adds a reference to the same context; each duplicate needs its own
        /// CertFreeCertificateContext.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        public static extern IntPtr CertDuplicateCertificateContext([In] IntPtr pCertContext);

        /// <summary>
        /// Uses the same size-then-data pattern as CryptMsgGetParam. With
        /// CERT_KEY_PROV_INFO_PROP_ID, the data is a CRYPT_KEY_PROV_INFO naming the key container
        /// and provider.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        public static extern bool CertGetCertificateContextProperty([In] CertHandle pCertContext, [In] uint dwPropId, [In, Out] IntPtr pvData, [In, Out] ref uint pcbData);

        [DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        public static extern IntPtr LocalAlloc([In] uint uFlags, [In] IntPtr sizetdwBytes);

        /// <summary>
        /// Returns IntPtr.Zero on success, which is the condition SafeHandle.Release tests.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern IntPtr LocalFree(IntPtr handle);

        /// <summary>
        /// Verifies an attached signature. pbDecoded receives the content through the size-query
        /// pattern, and a non-zero ppSignerCert receives a signer certificate that the caller
        /// frees.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern bool CryptVerifyMessageSignature([In] IntPtr pVerifyPara, [In] uint dwSignerIndex, [In] IntPtr pbSignedBlob, [In] uint cbSignedBlob, [In, Out] IntPtr pbDecoded, [In, Out] ref uint pcbDecoded, [In, Out] IntPtr ppSignerCert);

        /// <summary>
        /// Verifies a detached signature against content supplied separately as cToBeSigned pieces.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern bool CryptVerifyDetachedMessageSignature(IntPtr pVerifyPara, uint dwSignerIndex, IntPtr pbDetachedSignBlob, uint cbDetachedSignBlob, uint cToBeSigned, IntPtr rgpbToBeSigned, uint rgcbToBeSigned, IntPtr ppSignerCert);

        /// <summary>
        /// The same native function as the int overload above, for callers holding uint sizes.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern IntPtr CertCreateCertificateContext(uint dwCertEncodingType, IntPtr pbCertEncoded, uint cbCertEncoded);

        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptCreateHash(IntPtr hProv, uint algId, IntPtr hKey, uint dwFlags, ref IntPtr phHash);

        /// <summary>
        /// Safe-handle overload: the new hash is destroyed by SafeCryptHashHandle through
        /// CryptDestroyHash.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptCreateHash(SafeProvHandle hProv, uint algId, IntPtr hKey, uint dwFlags, ref SafeCryptHashHandle phHash);

        /// <summary>
        /// Can be called repeatedly to hash data in pieces before the value is read or signed.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptHashData(IntPtr hHash, IntPtr pbData, uint dwDataLen, uint dwFlags);

        /// <summary>
        /// Signs with the container key of type dwKeySpec (AT_KEYEXCHANGE or AT_SIGNATURE). Pass
        /// pbSignature = IntPtr.Zero first to learn the signature length.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptSignHash(IntPtr hHash, uint dwKeySpec, string sDescription, uint dwFlags, IntPtr pbSignature, ref uint pdwSigLen);

        /// <summary>
        /// hPubKey comes from CryptImportPublicKeyInfo or CryptGetUserKey; a signature that does
        /// not match fails with NTE_BAD_SIGNATURE.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptVerifySignature(IntPtr hHash, IntPtr pbSignature, int dwSigLen, IntPtr hPubKey, string sDescription, int dwFlags);

        [DllImport("advapi32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        public static extern bool CryptGetProvParam([In] IntPtr hProv, [In] uint dwParam, [In, Out] IntPtr pbData, [In, Out] ref uint pdwDataLen, [In] uint dwFlags);

        /// <summary>
        /// Returns a pointer into crypt32's own table, read with Marshal.PtrToStructure into
        /// CRYPT_OID_INFO and never freed. IntPtr.Zero means no match.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern IntPtr CryptFindOIDInfo([In] uint dwKeyType, [In] IntPtr pvKey, [In] uint dwGroupId);

        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptDestroyHash([In] IntPtr hHash);

        /// <summary>
        /// The key handle it returns is destroyed with CryptDestroyKey.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptGetUserKey([In] IntPtr hProv, [In] uint dwKeySpec, [In, Out] ref IntPtr phUserKey);

        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptDestroyKey([In] IntPtr hKey);

        /// <summary>
        /// The engine built from a CERT_CHAIN_ENGINE_CONFIG is released with
        /// CertFreeCertificateChainEngine, as SafeChainEngineHandle does.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern bool CertCreateCertificateChainEngine([In] IntPtr pConfig, [In, Out] ref IntPtr phChainEngine);

        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern bool CertFreeCertificateChainEngine([In] IntPtr hChainEngine);

        /// <summary>
        /// On success, ppChainContext points to a CERT_CHAIN_CONTEXT that the caller must free. A
        /// TrustStatus.dwErrorStatus of zero means no trust error was found.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern bool CertGetCertificateChain([In] IntPtr hChainEngine, [In] IntPtr pCertContext, [In] IntPtr pTime, [In] IntPtr hAdditionalStore, [In] IntPtr pChainPara, [In] uint dwFlags, [In] IntPtr pvReserved, [In, Out] ref IntPtr ppChainContext);

        /// <summary>
        /// Searches the cExtensions entries at rgExtensions, as held in CERT_INFO, and returns a
        /// pointer to the match or IntPtr.Zero.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern IntPtr CertFindExtension([In] string pszObjId, [In] uint cExtensions, [In] IntPtr rgExtensions);

        /// <summary>
        /// lpszStructType is a pointer so it can carry either a string or a small predefined id
        /// such as X509_ENHANCED_KEY_USAGE.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern bool CryptDecodeObjectEx([In] uint dwCertEncodingType, [In] IntPtr lpszStructType, [In] IntPtr pbEncoded, [In] uint cbEncoded, [In] uint dwFlags, [In] IntPtr pDecodePara, [Out] IntPtr pvStructInfo, [In, Out] ref uint pcbStructInfo);

        [DllImport("crypt32.dll", SetLastError=true)]
        public static extern uint CertGetNameString([In] IntPtr pCertContext, [In] uint dwType, [In] uint dwFlags, [In] IntPtr pvTypePara, [In, Out] ref string pszNameString, [In] uint cchNameString);

        /// <summary>
        /// Private; GetErrorMessage uses it to turn an error code into system text.
        /// </summary>
        [DllImport("kernel32.dll", CharSet=CharSet.Auto, BestFitMapping=false, ThrowOnUnmappableChar=true)]
        private static extern int FormatMessage(int dwFlags, IntPtr lpSource, int dwMessageId, int dwLanguageId, StringBuilder lpBuffer, int nSize, IntPtr vaListArguments);

        /// <summary>
        /// Enumerates providers by dwIndex from 0 upward until the call fails with
        /// ERROR_NO_MORE_ITEMS; pszProvName follows the size-query pattern.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern bool CryptEnumProviders([In] uint dwIndex, [In] IntPtr pdwReserved, [In] uint dwFlags, [In, Out] ref uint pdwProvType, [In, Out] IntPtr pszProvName, [In, Out] ref uint pcbProvName);

        /// <summary>
        /// Accepts any zero-or-minus-one safe handle, so both SafeProvHandle and the SafeHandle
        /// family fit. The imported key lands in a SafeCryptKeyHandle that destroys it.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError=true)]
        public static extern bool CryptImportPublicKeyInfo([In] SafeHandleZeroOrMinusOneIsInvalid hCryptProv, [In] uint dwCertEncodingType, [In] IntPtr pInfo, [In, Out] ref SafeCryptKeyHandle phKey);

        /// <summary>
        /// The structure type is passed as an ANSI string, and the encoded output uses the
        /// size-then-data pattern.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError=true, CharSet=CharSet.Auto, BestFitMapping=false)]
        internal static extern bool CryptEncodeObject([In] uint dwCertEncodingType, [In, MarshalAs(UnmanagedType.LPStr)] string lpszStructType, [In] IntPtr pvStructInfo, [In, Out] IntPtr pbEncoded, [In, Out] ref uint pcbEncoded);


        /// <summary>
        /// Length-plus-pointer pair used for every counted byte array in these structures; the
        /// struct does not own pbData.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct BLOB
        {
            public uint cbData;
            public IntPtr pbData;
            public BLOB(uint cbData, IntPtr pbData)
            {
                this.cbData = cbData;
                this.pbData = pbData;
            }
        }

        /// <summary>
        /// Thrown, not returned, by GetCryptographicException when smart-card access is cancelled
        /// by the user. It derives from Exception, so handlers for CryptographicException do not
        /// catch it.
        /// </summary>
        public class HarakiriException : Exception
        {
            public HarakiriException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Base for owned native handles: zero and -1 are invalid. Subclasses override Release to
        /// call the matching free function; the default LocalFree suits LocalAlloc memory,
        /// including CRYPT_DECODE_ALLOC_FLAG output.
        /// </summary>
        public class SafeHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            /// <summary>
            /// The parameterless constructor lets the marshaler create the object when a P/Invoke
            /// returns this type.
            /// </summary>
            public SafeHandle() : base(true)
            {
            }

            public SafeHandle(IntPtr handle) : base(true)
            {
                SetHandle(handle);
            }

            /// <summary>
            /// Releases before the base Dispose runs. Because ReleaseHandle zeroes the handle,
            /// IsInvalid is already true when the base class would release, so the native free runs
            /// once.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                try
                {
                    ReleaseHandle();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }


            [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
            protected override bool ReleaseHandle()
            {
                // An invalid handle counts as released without any native call; otherwise the
                // result is whatever the subclass's Release reports.
                bool isReleased = IsInvalid || Release();

                // Zeroed even when Release fails, so no later path frees the same value again.
                handle = IntPtr.Zero;

                return isReleased;
            }

            protected virtual bool Release()
            {
                return (WinCryptoApi.LocalFree(handle) == IntPtr.Zero);
            }

            public override bool IsInvalid
            {
                get
                {
                    return (handle == new IntPtr(-1)) || (handle == IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Owns memory from Marshal.AllocHGlobal. The int constructor allocates size bytes, and a
        /// failed allocation throws OutOfMemoryException before any handle exists.
        /// </summary>
        public class SafeHGlobalHandle : SafeHandle
        {
            public SafeHGlobalHandle(IntPtr handle) : base(handle)
            {
            }

            public SafeHGlobalHandle(int size) : base(Marshal.AllocHGlobal(size))
            {

            }

            /// <summary>
            /// Any exception from FreeHGlobal is caught and reported as a failed release.
            /// </summary>
            protected override bool Release()
            {
                try
                {
                    Marshal.FreeHGlobal(handle);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Frees certificate contexts; the parameterless constructor lets
        /// CertGetSubjectCertificateFromStore return this type directly.
        /// </summary>
        public class CertHandle : SafeHandle
        {
            public CertHandle()
            {
            }

            public CertHandle(IntPtr handle) : base(handle)
            {
            }

            protected override bool Release()
            {
                return WinCryptoApi.CertFreeCertificateContext(handle);
            }
        }

        /// <summary>
        /// Closes a message opened by CryptMsgOpenToEncode or CryptMsgOpenToDecode.
        /// </summary>
        public class SafeCryptMsgHandle : SafeHandle
        {
            public SafeCryptMsgHandle(IntPtr handle) : base(handle)
            {
            }

            protected override bool Release()
            {
                return WinCryptoApi.CryptMsgClose(handle);
            }
        }


        public class SafeCryptHashHandle : SafeHandle
        {
            public SafeCryptHashHandle()
            {
            }

            public SafeCryptHashHandle(IntPtr handle) : base(handle)
            {
            }

            /// <summary>
            /// Each get returns a new handle over IntPtr.Zero. IsInvalid is true for it, so
            /// disposing it calls nothing native, which makes it usable as an initial value passed
            /// by ref.
            /// </summary>
            public static SafeCryptHashHandle InvalidHandle
            {
                get
                {
                    return new SafeCryptHashHandle(IntPtr.Zero);
                }
            }

            protected override bool Release()
            {
                return WinCryptoApi.CryptDestroyHash(handle);
            }
        }

        /// <summary>
        /// Destroys keys from CryptImportPublicKeyInfo or CryptGetUserKey.
        /// </summary>
        public class SafeCryptKeyHandle : SafeHandle
        {
            public SafeCryptKeyHandle()
            {
            }

            public SafeCryptKeyHandle(IntPtr handle) : base(handle)
            {
            }


            public static SafeCryptKeyHandle InvalidHandle
            {
                get
                {
                    return new SafeCryptKeyHandle(IntPtr.Zero);
                }
            }

            protected override bool Release()
            {
                return WinCryptoApi.CryptDestroyKey(handle);
            }
        }

        public class SafeChainEngineHandle : SafeHandle
        {
            public SafeChainEngineHandle(IntPtr handle) : base(handle)
            {
            }

            protected override bool Release()
            {
                return WinCryptoApi.CertFreeCertificateChainEngine(handle);
            }
        }

        /// <summary>
        /// The force flag frees the store's remaining contexts as well, so certificates taken from
        /// the store must not be used after this handle is released.
        /// </summary>
        public class SafeCertStoreHandle : SafeHandle
        {
            public SafeCertStoreHandle(IntPtr handle)
                : base(handle)
            {
            }

            protected override bool Release()
            {
                return WinCryptoApi.CertCloseStore(handle, CERT_CLOSE_STORE_FORCE_FLAG);
            }
        }

        /// <summary>
        /// Derives straight from SafeHandleZeroOrMinusOneIsInvalid and has no Release hook.
        /// ReleaseHandle reports success whatever CryptReleaseContext returns.
        /// </summary>
        public sealed class SafeProvHandle : SafeHandleZeroOrMinusOneIsInvalid
        {

            public SafeProvHandle()
                : base(true)
            {
            }

            public SafeProvHandle(IntPtr handle)
                : base(true)
            {
                SetHandle(handle);
            }

            public static SafeProvHandle InvalidHandle
            {
                get
                {
                    return new SafeProvHandle(IntPtr.Zero);
                }
            }

            protected override bool ReleaseHandle()
            {
                CryptReleaseContext(handle, 0);
                return true;
            }

        }

        /// <summary>
        /// Read from the pointer CertGetCertificateChain returns. rgpChain points to an array of
        /// cChain pointers, one per simple chain.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_CHAIN_CONTEXT
        {
            public uint cbSize;
            public WinCryptoApi.CERT_TRUST_STATUS TrustStatus;
            public uint cChain;
            public IntPtr rgpChain;
            public uint cLowerQualityChainContext;
            public IntPtr rgpLowerQualityChainContext;
            public bool fHasRevocationFreshnessTime;
            public uint dwRevocationFreshnessTime;
        }

        /// <summary>
        /// pCertContext points to this element's CERT_CONTEXT; element 0 of the first simple chain
        /// is the end certificate.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_CHAIN_ELEMENT
        {
            public uint cbSize;
            public IntPtr pCertContext;
            public WinCryptoApi.CERT_TRUST_STATUS TrustStatus;
            public IntPtr pRevocationInfo;
            public IntPtr pIssuanceUsage;
            public IntPtr pApplicationUsage;
            public string pwszExtendedErrorInfo;
        }

        /// <summary>
        /// cbSize must hold Marshal.SizeOf of this struct before the call.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_CHAIN_ENGINE_CONFIG
        {
            public uint cbSize;
            public IntPtr hRestrictedRoot;
            public IntPtr hRestrictedTrust;
            public IntPtr hRestrictedOther;
            public uint cAdditionalStore;
            public IntPtr rghAdditionalStore;
            public uint dwFlags;
            public uint dwUrlRetrievalTimeout;
            public uint MaximumCachedCertificates;
            public uint CycleDetectionModulus;
        }

        /// <summary>
        /// RequestedUsage.dwType takes USAGE_MATCH_TYPE_AND; an empty usage list matches any usage.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_CHAIN_PARA
        {
            public uint cbSize;
            public WinCryptoApi.CERT_USAGE_MATCH RequestedUsage;
            public WinCryptoApi.CERT_USAGE_MATCH RequestedIssuancePolicy;
            public uint dwUrlRetrievalTimeout;
            public bool fCheckRevocationFreshnessTime;
            public uint dwRevocationFreshnessTime;
            public IntPtr pftCacheResync;
            public IntPtr pStrongSignPara;
            public uint dwStrongSignFlags;
        }

        /// <summary>
        /// Layout read from a certificate context pointer. pCertInfo leads to CERT_INFO, and
        /// pbCertEncoded with cbCertEncoded hold the DER bytes.
        /// </summary>
        [ComVisible(false)]
        public struct CERT_CONTEXT
        {
            public int dwCertEncodingType;
            public IntPtr pbCertEncoded;
            public int cbCertEncoded;
            public IntPtr pCertInfo;
            public IntPtr hCertStore;
        }
        
        [ComVisible(false)]
        public struct CERT_ENHKEY_USAGE
        {
            public uint cUsageIdentifier;
            public IntPtr rgpszUsageIdentifier; 
        }

        [ComVisible(false)]
        public struct CERT_EXTENSION
        {
            public string pszObjId;
            public bool fCritical;
            public WinCryptoApi.BLOB Value;
        }

        /// <summary>
        /// dwIdChoice tells which member of the union in Value is meaningful: issuer and serial
        /// number, key id, or hash id.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_ID
        {
            public int dwIdChoice;
            public WinCryptoApi.CERT_ID_UNION Value;
        }

        /// <summary>
        /// Explicit layout with every member at offset 0 mirrors a C union; its size is that of the
        /// largest member, the two-BLOB issuer and serial pair.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet=CharSet.Unicode)]
        public struct CERT_ID_UNION
        {
            [FieldOffset(0)]
            public WinCryptoApi.CERT_ISSUER_SERIAL_NUMBER IssuerSerialNumber;
            [FieldOffset(0)]
            public WinCryptoApi.BLOB KeyId;
            [FieldOffset(0)]
            public WinCryptoApi.BLOB HashId;
        }

        /// <summary>
        /// Reached through CERT_CONTEXT.pCertInfo. rgExtension with cExtension is the array
        /// CertFindExtension searches.
        /// </summary>
        public struct CERT_INFO
        {
            public uint dwVersion;
            public WinCryptoApi.BLOB SerialNumber;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
            public WinCryptoApi.BLOB Issuer;
            public FILETIME NotBefore;
            public FILETIME NotAfter;
            public WinCryptoApi.BLOB Subject;
            public WinCryptoApi.CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
            public WinCryptoApi.CRYPT_BIT_BLOB IssuerUniqueId;
            public WinCryptoApi.CRYPT_BIT_BLOB SubjectUniqueId;
            public uint cExtension;
            public IntPtr rgExtension;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_ISSUER_SERIAL_NUMBER
        {
            public WinCryptoApi.BLOB Issuer;
            public WinCryptoApi.BLOB SerialNumber;
        }

        public struct CERT_PUBLIC_KEY_INFO
        {
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER Algorithm;
            public WinCryptoApi.CRYPT_BIT_BLOB PublicKey;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_REVOCATION_CRL_INFO
        {
            public uint cbSize;
            private WinCryptoApi.CRL_CONTEXT pBaseCRLContext;
            private WinCryptoApi.CRL_CONTEXT pDeltaCRLContext;
            private WinCryptoApi.CRL_ENTRY pCrlEntry;
            public bool fDeltaCrlEntry;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_REVOCATION_INFO
        {
            public uint cbSize;
            public uint dwRevocationResult;
            public string pszRevocationOid;
            public IntPtr pvOidSpecificInfo;
            public bool fHasFreshnessTime;
            public uint dwFreshnessTime;
            private WinCryptoApi.CERT_REVOCATION_CRL_INFO pCrlInfo;
        }

        /// <summary>
        /// Decoded form of a signed X.509 object: the to-be-signed bytes, the algorithm, and the
        /// signature bits.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_SIGNED_CONTENT_INFO
        {
            public WinCryptoApi.BLOB ToBeSigned;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
            public WinCryptoApi.CRYPT_BIT_BLOB Signature;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_SIMPLE_CHAIN
        {
            public uint cbSize;
            public WinCryptoApi.CERT_TRUST_STATUS TrustStatus;
            public uint cElement;
            public IntPtr[] rgpElement;
            public WinCryptoApi.CERT_TRUST_LIST_INFO pTrustListInfo;
            public bool fHasRevocationFreshnessTime;
            public uint dwRevocationFreshnessTime;
        }

        public struct CERT_STRONG_SIGN_PARA
        {
            public uint cbSize;
            public uint dwInfoChoice;
            public IntPtr pvInfo;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_TRUST_LIST_INFO
        {
            public uint cbSize;
            private WinCryptoApi.CTL_ENTRY pCtlEntry;
            private WinCryptoApi.CTL_CONTEXT pCtlContext;
        }

        /// <summary>
        /// dwErrorStatus is zero when no trust error was found; dwInfoStatus carries informational
        /// bits.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_TRUST_STATUS
        {
            public uint dwErrorStatus;
            public uint dwInfoStatus;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CERT_USAGE_MATCH
        {
            public uint dwType;
            public WinCryptoApi.CERT_ENHKEY_USAGE Usage;
        }

        /// <summary>
        /// Returned for CMSG_CMS_SIGNER_INFO_PARAM. Unlike CMSG_SIGNER_INFO, it names the signer by
        /// CERT_ID, so key-id signers are covered as well.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        [ComVisible(false)]
        public struct CMSG_CMS_SIGNER_INFO
        {
            public uint dwVersion;
            public WinCryptoApi.CERT_ID SignerId;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
            public WinCryptoApi.BLOB EncryptedHash;
            public WinCryptoApi.CRYPT_ATTRIBUTES AuthAttrs;
            public WinCryptoApi.CRYPT_ATTRIBUTES UnauthAttrs;
        }


        /// <summary>
        /// cbSize must be Marshal.SizeOf of this struct. rgSigners points to cSigners contiguous
        /// CMSG_SIGNER_ENCODE_INFO entries, and rgCertEncoded to BLOBs of certificates to embed.
        /// </summary>
        [ComVisible(false)]
        public struct CMSG_SIGNED_ENCODE_INFO
        {
            public int cbSize;
            public int cSigners;
            public IntPtr rgSigners;
            public int cCertEncoded;
            public IntPtr rgCertEncoded;
            public int cCrlEncoded;
            public IntPtr rgCrlEncoded;
            public int cAttrCertEncoded;
            public IntPtr rgAttrCertEncoded;
        }

        /// <summary>
        /// hCryptProvOrhNCryptKey and dwKeySpec select the private key. SignerId and
        /// HashEncryptionAlgorithm follow the older fields, so cbSize must cover the whole struct
        /// for crypt32 to read them.
        /// </summary>
        [ComVisible(false)]
        public struct CMSG_SIGNER_ENCODE_INFO
        {
            public int cbSize;
            public IntPtr pCertInfo;
            public IntPtr hCryptProvOrhNCryptKey;
            public int dwKeySpec;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
            public IntPtr pvHashAuxInfo;
            public int cAuthAttr;
            public IntPtr rgAuthAttr;
            public int cUnauthAttr;
            public IntPtr rgUnauthAttr;
            public WinCryptoApi.CERT_ID SignerId;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
            public IntPtr pvHashEncryptionAuxInfo;
        }

        /// <summary>
        /// Older signer form returned for CMSG_SIGNER_INFO_PARAM, naming the signer by issuer and
        /// serial number.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CMSG_SIGNER_INFO
        {
            public uint dwVersion;
            public WinCryptoApi.BLOB Issuer;
            public WinCryptoApi.BLOB SerialNumber;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
            public WinCryptoApi.CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
            public WinCryptoApi.BLOB EncryptedHash;
            public WinCryptoApi.CRYPT_ATTRIBUTES AuthAttrs;
            public WinCryptoApi.CRYPT_ATTRIBUTES UnauthAttrs;
        }

        /// <summary>
        /// pfnStreamOutput receives chunks during CryptMsgUpdate. The delegate must stay referenced
        /// in managed code while the message may call it, or the garbage collector can reclaim it.
        /// </summary>
        [ComVisible(false)]
        public struct CMSG_STREAM_INFO
        {
            public int cbContent;
            public WinCryptoApi.StreamOutputCallbackDelegate pfnStreamOutput;
            public IntPtr pvArg;
        }

        /// <summary>
        /// pvArg is the value from CMSG_STREAM_INFO.pvArg; fFinal is true for the last chunk.
        /// </summary>
        [ComVisible(false)]
        public delegate bool StreamOutputCallbackDelegate(IntPtr pvArg, IntPtr pbData, int cbData, bool fFinal);

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        [ComVisible(false)]
        public struct CRL_CONTEXT
        {
            public uint dwCertEncodingType;
            public IntPtr pbCrlEncoded;
            public uint cbCrlEncoded;
            public IntPtr pCrlInfo;
            public IntPtr hCertStore;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CRL_ENTRY
        {
            public WinCryptoApi.BLOB SerialNumber;
            public FILETIME RevocationDate;
            public uint cExtension;
            public WinCryptoApi.CERT_EXTENSION rgExtension;
        }

        /// <summary>
        /// The OID is a narrow C string, hence LPStr despite the struct's Unicode charset.
        /// Parameters holds the encoded algorithm parameters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        [ComVisible(false)]
        public struct CRYPT_ALGORITHM_IDENTIFIER
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszObjId;
            public WinCryptoApi.BLOB Parameters;
        }

        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CRYPT_ATTRIBUTE
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszObjId;
            public uint cValue;
            public IntPtr rgValue;
        }

        /// <summary>
        /// cAttr entries of CRYPT_ATTRIBUTE laid out from rgAttr; a signing-time attribute is one
        /// whose pszObjId equals szOID_RSA_signingTime.
        /// </summary>
        [ComVisible(false)]
        public struct CRYPT_ATTRIBUTES
        {
            public uint cAttr;
            public IntPtr rgAttr;
        }

        /// <summary>
        /// cUnusedBits counts trailing bits of the last byte that are not part of the value; it is
        /// zero for byte-aligned data.
        /// </summary>
        public struct CRYPT_BIT_BLOB
        {
            public uint cbData;
            public IntPtr pbData;
            public uint cUnusedBits;
        }

        /// <summary>
        /// Value of CERT_KEY_PROV_INFO_PROP_ID. Its container and provider names are what
        /// CryptAcquireContext needs to open the private key, and dwKeySpec is the key type for
        /// CryptSignHash.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CRYPT_KEY_PROV_INFO
        {
            public string pwszContainerName;
            public string pwszProvName;
            public uint dwProvType;
            public uint dwFlags;
            public uint cProvParam;
            public IntPtr rgProvParam;
            public uint dwKeySpec;
        }

        /// <summary>
        /// Read from the pointer CryptFindOIDInfo returns; pszOID is narrow and pwszName wide.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct CRYPT_OID_INFO
        {
            public uint cbSize;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszOID;
            public string pwszName;
            public uint dwGroupId;
            public uint Algid;
            public WinCryptoApi.BLOB ExtraInfo;
        }

        /// <summary>
        /// cbSize must be set. A null pfnGetSignerCertificate lets crypt32 look for the signer
        /// certificate in the message's own store.
        /// </summary>
        [ComVisible(false)]
        public struct CRYPT_VERIFY_MESSAGE_PARA
        {
            public int cbSize;
            public uint dwMsgAndCertEncodingType;
            public IntPtr hCryptProv;
            public WinCryptoApi.CryptGetSignerCertificateCallbackDelegate pfnGetSignerCertificate;
            public IntPtr pvGetArg;
            public IntPtr pStrongSignPara;
        }

        public delegate IntPtr CryptGetSignerCertificateCallbackDelegate(IntPtr pvGetArg, uint dwCertEncodingType, IntPtr pSignerId, IntPtr hMsgCertStore);

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        [ComVisible(false)]
        public struct CTL_CONTEXT
        {
            public uint dwMsgAndCertEncodingType;
            public IntPtr pbCtlEncoded;
            public uint cbCtlEncoded;
            public IntPtr pCtlInfo;
            public IntPtr hCertStore;
            public SafeCryptMsgHandle hCryptMsg;
            public IntPtr pbCtlContent;
            public uint cbCtlContent;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        [ComVisible(false)]
        public struct CTL_ENTRY
        {
            public WinCryptoApi.BLOB SubjectIdentifier;
            public uint cAttribute;
            private WinCryptoApi.CRYPT_ATTRIBUTE rgAttribute;
        }

        /// <summary>
        /// One CryptGetProvParam result for PP_ENUMALGS: szName is a fixed 20-byte buffer, of which
        /// dwNameLen bytes hold the name.
        /// </summary>
        [ComVisible(false)]
        public struct PROV_ENUMALGS
        {
            public uint aiAlgid;
            public uint dwBitLen;
            public uint dwNameLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=20)]
            public byte[] szName;
        }

        /// <summary>
        /// Builds an exception from the system text for err, a localized hint for known codes, the
        /// hex code and methodName; a hint produces SoftCryptographicException. For err
        /// NTE_BAD_SIGNATURE the text is: system message, newline, the hint, two newlines, then
        /// 80090006: methodName. Without a hint, {4} is empty, giving message, two newlines, code
        /// and name.
        /// </summary>
        public static CryptographicException GetCryptographicException(int err, string methodName)
        {
            string msg = WinCryptoApi.GetErrorMessage(err).Trim();

            string customMsg = null;

            // Cases that fall through share one hint.
            switch (err)
            {
                case WinCryptoApi.CRYPT_E_UNKNOWN_ALGO:
                case WinCryptoApi.NTE_BAD_ALGID:
                    customMsg = LocalizableResources.WinCryptoApi_GetCryptographicException_Установите_криптопровайдер__поддерживающий_алгоритм_выбранного_сертификата_;
                    break;

                case WinCryptoApi.CRYPT_E_HASH_VALUE:
                case WinCryptoApi.NTE_BAD_SIGNATURE:
                    customMsg = LocalizableResources.WinCryptoApi_GetCryptographicException_Неверная_подпись__Текущие_данные_отличаются_от_подписанных_;
                    break;

                case WinCryptoApi.NTE_NO_KEY:
                    customMsg = LocalizableResources.WinCryptoApi_GetCryptographicException_Проверьте__вставлен_ли_носитель_закрытого_ключа_в_компьютер__Возможно__необходимо_удалить_сохраненные_пароли_контейнеров_закрытых_ключей_;
                    break;

                case WinCryptoApi.NTE_BAD_PUBLIC_KEY:
                    customMsg = LocalizableResources.WinCryptoApi_GetCryptographicException_Возможно__превышено_число_попыток_ввода_пароля_контейнера_закрытого_ключа_;
                    break;

                case WinCryptoApi.ERROR_FUNCTION_FAILED:
                    customMsg = LocalizableResources.WinCryptoApi_GetCryptographicException_Возможно__вышел_срок_действия_лицензии_криптопровайдера_;
                    break;

                // Throws at once instead of returning, so the caller's own throw never runs for
                // this code.
                case WinCryptoApi.SCARD_W_CANCELLED_BY_USER:
                    throw new HarakiriException(LocalizableResources.WinCryptoApi_GetCryptographicException_Не_удалось_получить_доступ_к_контейнеру_закрытого_ключа__некорректный_пин_код_);
            }

            if (!String.IsNullOrEmpty(customMsg))
            {
                // Trim strips any whitespace in the resource text before exactly one newline is
                // appended.
                customMsg = String.Format("{0}{1}", customMsg.Trim(), Environment.NewLine);

                return new Misc.SoftCryptographicException(
                    String.Format("{0}{1}{4}{1}{2}: {3}", msg, Environment.NewLine, err.ToString("X"), methodName, customMsg));
            }
            else
                return new CryptographicException(
                    String.Format("{0}{1}{4}{1}{2}: {3}", msg, Environment.NewLine, err.ToString("X"), methodName, customMsg));
        }

        /// <summary>
        /// Asks the system for errorCode's text in a 512-character buffer. FormatMessage returns
        /// the number of characters written, so zero means no text was found, and a localized
        /// "unknown error" string with the hex code is returned instead.
        /// </summary>
        public static string GetErrorMessage(int errorCode)
        {
            StringBuilder lpBuffer = new StringBuilder(0x200);
            if (FormatMessage(12800, IntPtr.Zero, errorCode, 0, lpBuffer, lpBuffer.Capacity, IntPtr.Zero) != 0)
            {
                return lpBuffer.ToString();
            }
            return String.Format(LocalizableResources.WinCryptoApi_GetErrorMessage_Неизвестная_ошибка____0__, errorCode.ToString("X"));
        }

        public static CryptographicException GetCryptographicException(string methodName)
        {
            // Reads the error saved by the runtime for P/Invoke calls declared with
            // SetLastError=true, so this must run right after the failing call, before another
            // such call overwrites it.
            int lastError = Marshal.GetLastWin32Error();
            return WinCryptoApi.GetCryptographicException(lastError, methodName);
        }


        /// <summary>
        /// Predefined structure-type ids for CryptDecodeObjectEx's lpszStructType: crypt32 treats a
        /// pointer value this small as an id, not a string. Both are mutable static fields.
        /// </summary>
        public static IntPtr X509_ENHANCED_KEY_USAGE = new IntPtr(36);
        public static IntPtr X509_CERT = new IntPtr(1);
    }
}
