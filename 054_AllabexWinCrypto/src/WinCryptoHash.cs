/*
 * Wraps a CryptoAPI hash object as a SafeHandle that is released with CryptDestroyHash. The
 * constructors choose a provider and hash algorithm (the provider's own, a hash OID, or both),
 * create the hash object, and in one case preload a known hash value. GetHash feeds data into the
 * object in pinned 1 MiB chunks, then reads the value with a two-call size-then-data pattern. Each
 * GetHash after the first first recreates the handle from the stored provider and algorithm.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography;
using System.IO;
using Microsoft.Win32.SafeHandles;

namespace Allabex.WinCrypto
{
    public class WinCryptoHash : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Filled in by the CreateHash overloads. Its Algid is reused whenever CalculateHash
        /// recreates the handle.
        /// </summary>
        private WinCryptoApi.CRYPT_OID_INFO m_alg;
        /// <summary>
        /// Идентификатор алгоритма хэширования
        /// </summary>
        public string AlgOid
        {
            get
            {
                return m_alg.pszOID;
            }
        }
        /// <summary>
        /// Kept so that CalculateHash can create a new hash object on the same provider.
        /// </summary>
        WinCryptoProvider m_provider;
        /// <summary>
        /// Внутренний конструктор, использующийся для внутренних задач.
        /// </summary>
        /// <param name="handle"></param>
        public WinCryptoHash(IntPtr handle) : base(true)
        {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoHash: ctor hand=[{0}]", handle);
            SetHandle(handle);
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="WinCryptoHash"/>.
        /// </summary>
        /// <param name="provider">Провайдер.</param>
        public WinCryptoHash(WinCryptoProvider provider) : base(true)
        {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoHash: ctor prov=[{0}]", provider.DangerousGetHandle());
            SetHandle(CreateHash(provider));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WinCryptoHash"/> class.
        /// </summary>
        /// <param name="hAlg">The h alg.</param>
        public WinCryptoHash(string hAlg)
            : base(true) 
        {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoHash: ctor alg=[{0}]", hAlg);
            // hAlg only selects the provider here; CreateHash(provider) then takes the algorithm
            // from that provider.
            WinCryptoProvider provider = WinCryptoProvider.GetProviderByHashAlg(hAlg);
            SetHandle(CreateHash(provider));
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="WinCryptoHash"/>.
        /// </summary>
        /// <param name="provider">Провайдер.</param>
        public WinCryptoHash(WinCryptoProvider provider, string algOid) : base(true)
        {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoHash: ctor prov=[{0}], alg=[{1}]", provider.DangerousGetHandle(), algOid);
            SetHandle(CreateHash(provider, algOid));
        }

        /// <summary>
        /// Looks the OID up in CryptoAPI's hash-algorithm group to get its ALG_ID. If nothing is
        /// found, algInfo keeps its default, so Algid 0 is stored and passed to CryptCreateHash.
        /// </summary>
        private IntPtr CreateHash(WinCryptoProvider provider, string algOid)
        {
            WinCryptoApi.CRYPT_OID_INFO algInfo = new WinCryptoApi.CRYPT_OID_INFO();
            // The OID is marshalled as an ANSI string, which CryptFindOIDInfo expects for
            // CRYPT_OID_INFO_OID_KEY. The buffer is disposed when the using block ends.
            using (WinCryptoApi.SafeHGlobalHandle pszOidStruct = new WinCryptoApi.SafeHGlobalHandle(Marshal.StringToHGlobalAnsi(algOid)))
            {
                IntPtr paciPointer = WinCryptoApi.CryptFindOIDInfo(WinCryptoApi.CRYPT_OID_INFO_OID_KEY, pszOidStruct.DangerousGetHandle(), WinCryptoApi.CRYPT_HASH_ALG_OID_GROUP_ID);
                if (paciPointer != IntPtr.Zero)
                {
                    // The returned pointer refers to CryptoAPI's own OID table, so the structure
                    // is copied out and the pointer is never freed.
                    algInfo = (WinCryptoApi.CRYPT_OID_INFO)Marshal.PtrToStructure(paciPointer, typeof(WinCryptoApi.CRYPT_OID_INFO));
                    WinCryptoNLogWrapper.InfoFormat("{0}: alg={1} - {2}.", "CreateHash", algOid, algInfo.pwszName);
                }
                m_alg = algInfo;
                m_provider = provider;
                return CreateHash(provider, algInfo.Algid);
            }
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="WinCryptoHash"/>.
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="hash"></param>
        /// <param name="algOid"></param>
        public WinCryptoHash(WinCryptoProvider provider, byte[] hash, string algOid)
            : base(true)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");
            if (hash == null)
                throw new ArgumentNullException("hash");
            if (String.IsNullOrWhiteSpace(algOid))
                throw new ArgumentNullException("algOid");

            SetHandle(CreateHash(provider, algOid));

            // The array is pinned only for the duration of the CryptSetHashParam call, which
            // receives its address.
            GCHandle hashHandle = GCHandle.Alloc(hash, GCHandleType.Pinned);
            IntPtr ptr = hashHandle.AddrOfPinnedObject();
            try
            {
                if (!WinCryptoApi.CryptSetHashParam(handle, WinCryptoApi.HP_HASHVAL, ptr, 0))
                    throw WinCryptoApi.GetCryptographicException("CryptSetHashParam");
            }
            finally
            {
                hashHandle.Free();
            }
        }

        /// <summary>
        /// Each call hashes the stream from its current position to the end. The first
        /// CryptGetHashParam call, with a null buffer, only reports the length; the second fills a
        /// LocalAlloc buffer of that size, which is then copied into a managed array.
        /// </summary>
        public byte[] GetHash(Stream data)
        {
            CalculateHash(data);

            uint hashLength = 0;
            if (!WinCryptoApi.CryptGetHashParam(handle, WinCryptoApi.HP_HASHVAL, IntPtr.Zero, ref hashLength, 0))
                throw WinCryptoApi.GetCryptographicException("CryptGetHashParam (1)");

            using (var hashBytes = new WinCryptoApi.SafeHandle(WinCryptoApi.LocalAlloc(0, new IntPtr(hashLength))))
            {
                if (!WinCryptoApi.CryptGetHashParam(handle, WinCryptoApi.HP_HASHVAL, hashBytes.DangerousGetHandle(), ref hashLength, 0))
                    throw WinCryptoApi.GetCryptographicException("CryptGetHashParam (2)");

                byte[] result = new byte[hashLength];
                Marshal.Copy(hashBytes.DangerousGetHandle(), result, 0, (int)hashLength);
                return result;
            }
        }

        public byte[] GetHash(byte[] data)
        {
            using (Stream ms = new MemoryStream(data))
            {
                return GetHash(ms);
            }
        }

        /// <summary>
        /// hAlg both selects the provider and names the algorithm of the preloaded hash value.
        /// </summary>
        public static WinCryptoHash CreateHashObject(byte[] hash, string hAlg)
        {
            return new WinCryptoHash(WinCryptoProvider.GetProviderByHashAlg(hAlg), hash, hAlg);
        }

        /// <summary>
        /// Creates the hash.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <returns></returns>
        private IntPtr CreateHash(WinCryptoProvider provider)
        {
            // The provider fills in m_alg with its own hash algorithm; a false result becomes a
            // CryptographicException.
            if (!provider.GetHashAlgorithm(ref m_alg))
                throw new CryptographicException(LocalizableResources.WinCryptoHash_CreateHash_Не_найден_алгоритм_хэширования);
            m_provider = provider;
            return CreateHash(provider, m_alg.Algid);
        }

        /// <summary>
        /// Creates the hash.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="algId">The alg id.</param>
        /// <returns></returns>
        private static IntPtr CreateHash(WinCryptoProvider provider, uint algId)
        {
            IntPtr hashHandle = IntPtr.Zero;
            // No key is given (IntPtr.Zero) and the flags are 0, so this creates an unkeyed hash.
            if (!WinCryptoApi.CryptCreateHash(provider.DangerousGetHandle(), algId, IntPtr.Zero, 0, ref hashHandle))
                throw WinCryptoApi.GetCryptographicException("CryptCreateHash");
            return hashHandle;
        }


        /// <summary>
        /// Set after the first CalculateHash, even one that threw, so every later call starts on a
        /// new handle.
        /// </summary>
        private bool _isHashed = false;
        private void CalculateHash(Stream data)
        {
            if (_isHashed)
            {
                //пересоздаст handle
                ReleaseHandle();
                // A CryptoAPI hash whose value has already been read cannot accept more data, so
                // the old handle is destroyed and a new one is created from m_provider and m_alg.
                SetHandle(CreateHash(m_provider, m_alg.Algid));
            }
            GCHandle dataHandle = default(GCHandle);
            // One 1 MiB buffer is pinned once and its pointer reused for every CryptHashData call.
            // For example, a 2.5 MiB stream is hashed in three calls of 1048576, 1048576 and
            // 524288 bytes.
            byte[] bytesHash = new byte[1048576];
            try
            {
                dataHandle = GCHandle.Alloc(bytesHash, GCHandleType.Pinned);
                IntPtr ptrToData = dataHandle.AddrOfPinnedObject();

                int readed;
                while((readed = data.Read(bytesHash, 0, 1048576)) > 0)
                {
                    WinCryptoNLogWrapper.InfoFormat("ProcessHash: while: readed={0}.", readed);
                    if (!WinCryptoApi.CryptHashData(handle, ptrToData, (uint)readed, 0))
                    {
                        WinCryptoNLogWrapper.InfoFormat("CryptHashData: readed={0}.", readed);
                        throw WinCryptoApi.GetCryptographicException("CryptHashData");
                    }
                }
            }
            finally
            {
                if (dataHandle.IsAllocated)
                    dataHandle.Free();
                _isHashed = true;
            }
        }

        /// <summary>
        /// Destroys the handle directly and marks it invalid, so the base SafeHandle does not call
        /// ReleaseHandle a second time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsClosed)
            {
                ReleaseHandle();
                SetHandleAsInvalid();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns CryptDestroyHash's success flag; SafeHandle treats false as a failed release.
        /// </summary>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        protected override bool ReleaseHandle()
        {
            return WinCryptoApi.CryptDestroyHash(handle);
        }
    }
}
