/*
 * Holds a CryptoAPI provider context as a SafeHandle and finds the hash algorithm to use with it.
 * DetermineProvider reads the certificate's key-provider property, opens that key container, and
 * takes the hash OID from the certificate's public-key algorithm through the SignAlgByPubAlg and
 * HashAlgBySignAlg maps. GetProviderByHashAlg goes through the installed providers, opens each one
 * without a container, and keeps the first whose PP_ENUMALGS list holds the ALG_ID of the
 * requested OID. GetHashAlgorithm and IsExistsHashAlgInCryptoProvider query the open handle, so
 * one of the two opening paths must run before them.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32.SafeHandles;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Контекст криптопровайдера CryptoAPI (HCRYPTPROV): либо контейнер закрытого ключа сертификата
    /// (DetermineProvider), либо провайдер без контейнера, поддерживающий нужный алгоритм хэширования
    /// (GetProviderByHashAlg).
    /// </summary>
    public class WinCryptoProvider : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// DetermineProvider fills every field from the certificate; GetProviderByHashAlg sets only
        /// the provider name and type, and the other fields keep their defaults.
        /// </summary>
        private WinCryptoApi.CRYPT_KEY_PROV_INFO m_keyProvInfo;
        // OID алгоритма хэширования, для которого открыт провайдер (по ключу сертификата или по запросу).
        private string m_hashAlgOid;

        /// <summary>
        /// Пустой контекст; открывается через DetermineProvider.
        /// </summary>
        public WinCryptoProvider() : base(true)
        {
        }

        /// <summary>
        /// Обертка над уже открытым контекстом; контекст не освобождается этим объектом.
        /// </summary>
        public WinCryptoProvider(IntPtr handle) : base(false)
        {
            // The handle is not owned, so the SafeHandle never calls ReleaseHandle for it, and
            // disposing this wrapper leaves the caller's context open.
            SetHandle(handle);
        }

        /// <summary>
        /// Сведения о контейнере закрытого ключа (тип провайдера, назначение ключа).
        /// </summary>
        public WinCryptoApi.CRYPT_KEY_PROV_INFO CryptoKeyProvInfo
        {
            get { return m_keyProvInfo; }
        }

        /// <summary>
        /// Открывает контейнер закрытого ключа сертификата по свойству CERT_KEY_PROV_INFO_PROP_ID.
        /// </summary>
        public void DetermineProvider(X509Certificate2 cert, StoreLocation location)
        {
            if (cert == null)
                throw new ArgumentNullException("cert");

            // The duplicated certificate context belongs to hCert, and the using block disposes it
            // once the property has been read.
            using (var hCert = new WinCryptoApi.CertHandle(WinCryptoApi.CertDuplicateCertificateContext(cert.Handle)))
            {
                uint cbData = 0;
                // This first call passes no buffer and only asks for the property size in cbData;
                // a failure here means the certificate has no private-key container on this
                // machine.
                if (!WinCryptoApi.CertGetCertificateContextProperty(hCert, WinCryptoApi.CERT_KEY_PROV_INFO_PROP_ID, IntPtr.Zero, ref cbData))
                    throw new CryptographicException(String.Format("{0}{1} {2}.{3}{4}",
                        LocalizableResources.WinCryptoProvider_DetermineProvider_Не_удалось_найти_закрытый_ключ_по,
                        LocalizableResources.WinCryptoProvider_DetermineProvider_сертификату, cert.Subject, Environment.NewLine,
                        LocalizableResources.WinCryptoProvider_DetermineProvider_Проверьте__вставлен_ли_контейнер_закрытого_ключа_в_компьютер));

                // The buffer is exactly cbData bytes, and the second call fills it; the struct is
                // copied out before the buffer is freed.
                using (var pData = new WinCryptoApi.SafeHGlobalHandle((int)cbData))
                {
                    if (!WinCryptoApi.CertGetCertificateContextProperty(hCert, WinCryptoApi.CERT_KEY_PROV_INFO_PROP_ID, pData.DangerousGetHandle(), ref cbData))
                        throw WinCryptoApi.GetCryptographicException("CertGetCertificateContextProperty");
                    m_keyProvInfo = (WinCryptoApi.CRYPT_KEY_PROV_INFO)Marshal.PtrToStructure(pData.DangerousGetHandle(), typeof(WinCryptoApi.CRYPT_KEY_PROV_INFO));
                }
            }

            WinCryptoNLogWrapper.InfoFormat("DetermineProvider: cont=[{0}], prov=[{1}], type={2}, keyspec={3}",
                m_keyProvInfo.pwszContainerName, m_keyProvInfo.pwszProvName, m_keyProvInfo.dwProvType, m_keyProvInfo.dwKeySpec);

            IntPtr hProv = IntPtr.Zero;
            // Machine certificates open the machine key set; for any other store location the
            // flags are 0, which selects the current user's key set.
            if (!WinCryptoApi.CryptAcquireContext(ref hProv, m_keyProvInfo.pwszContainerName, m_keyProvInfo.pwszProvName,
                m_keyProvInfo.dwProvType, location == StoreLocation.LocalMachine ? WinCryptoApi.CRYPT_MACHINE_KEYSET : 0))
                throw WinCryptoApi.GetCryptographicException("CryptAcquireContext");
            SetHandle(hProv);

            // Алгоритм хэширования - тот, что соответствует алгоритму открытого ключа сертификата.
            string signAlg, hashAlg;
            // If the public-key OID is missing from either map, m_hashAlgOid stays unset and
            // GetHashAlgorithm falls back to the provider's own list.
            if (WinCryptoApi.SignAlgByPubAlg.TryGetValue(cert.PublicKey.Oid.Value, out signAlg)
                && WinCryptoApi.HashAlgBySignAlg.TryGetValue(signAlg, out hashAlg))
                m_hashAlgOid = hashAlg;
        }

        /// <summary>
        /// Находит среди установленных криптопровайдеров первый, поддерживающий алгоритм хэширования,
        /// и открывает его без контейнера ключа.
        /// </summary>
        public static WinCryptoProvider GetProviderByHashAlg(string hashAlgOid)
        {
            uint index = 0;
            while (true)
            {
                uint provType = 0;
                uint cbName = 0;
                // The first call with no name buffer gets only the name size; a failure, normally
                // the end of the list, ends the search.
                if (!WinCryptoApi.CryptEnumProviders(index, IntPtr.Zero, 0, ref provType, IntPtr.Zero, ref cbName))
                    break;

                string provName;
                using (var pName = new WinCryptoApi.SafeHGlobalHandle((int)cbName))
                {
                    if (!WinCryptoApi.CryptEnumProviders(index, IntPtr.Zero, 0, ref provType, pName.DangerousGetHandle(), ref cbName))
                        break;
                    provName = Marshal.PtrToStringAnsi(pName.DangerousGetHandle());
                }
                // The index moves on before the context is opened, so a provider that fails to
                // open is skipped by continue and not retried forever.
                index++;

                IntPtr hProv = IntPtr.Zero;
                // CRYPT_VERIFYCONTEXT opens the provider with no key container, which is enough to
                // list its algorithms.
                if (!WinCryptoApi.CryptAcquireContext(ref hProv, null, provName, provType, WinCryptoApi.CRYPT_VERIFYCONTEXT))
                    continue;

                // This provider owns the handle, so the Dispose below releases the context of each
                // provider that does not match.
                var provider = new WinCryptoProvider();
                provider.SetHandle(hProv);
                provider.m_keyProvInfo.pwszProvName = provName;
                provider.m_keyProvInfo.dwProvType = provType;
                if (provider.IsExistsHashAlgInCryptoProvider(hashAlgOid))
                {
                    provider.m_hashAlgOid = hashAlgOid;
                    WinCryptoNLogWrapper.InfoFormat("GetProviderByHashAlg: alg=[{0}], prov=[{1}], type={2}", hashAlgOid, provName, provType);
                    return provider;
                }
                provider.Dispose();
            }

            // This is reached when the list runs out with no match, and also for a null or empty
            // OID, because the support check rejects it.
            throw new CryptographicException(String.Format(
                LocalizableResources.WinCryptoProvider_GetProviderByHashAlg_Не_найден_криптопровайдер_поддерживающий_алгоритм_хэширования__0_,
                hashAlgOid));
        }

        /// <summary>
        /// Сведения об алгоритме хэширования провайдера: заданном при открытии, иначе первом
        /// алгоритме хэширования из перечня провайдера, известном CryptoAPI.
        /// </summary>
        public bool GetHashAlgorithm(ref WinCryptoApi.CRYPT_OID_INFO oidInfo)
        {
            // A stored OID takes priority; if CryptoAPI does not know it, the method returns false
            // and does not fall back to the list.
            if (!String.IsNullOrEmpty(m_hashAlgOid))
                return FindOidInfo(m_hashAlgOid, ref oidInfo);

            foreach (var algId in EnumHashAlgs())
            {
                using (var pAlgId = new WinCryptoApi.SafeHGlobalHandle(sizeof(uint)))
                {
                    Marshal.WriteInt32(pAlgId.DangerousGetHandle(), (int)algId);
                    // The lookup is by ALG_ID within the hash group, so algorithms missing from
                    // CryptoAPI's OID table are skipped and the next one is tried.
                    IntPtr pInfo = WinCryptoApi.CryptFindOIDInfo(WinCryptoApi.CRYPT_OID_INFO_ALGID_KEY, pAlgId.DangerousGetHandle(), WinCryptoApi.CRYPT_HASH_ALG_OID_GROUP_ID);
                    if (pInfo != IntPtr.Zero)
                    {
                        oidInfo = (WinCryptoApi.CRYPT_OID_INFO)Marshal.PtrToStructure(pInfo, typeof(WinCryptoApi.CRYPT_OID_INFO));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Поддерживает ли провайдер алгоритм хэширования с данным OID.
        /// </summary>
        public bool IsExistsHashAlgInCryptoProvider(string hashAlgOid)
        {
            var oidInfo = new WinCryptoApi.CRYPT_OID_INFO();
            // A null, empty or unknown OID gives false without querying the provider at all.
            if (String.IsNullOrEmpty(hashAlgOid) || !FindOidInfo(hashAlgOid, ref oidInfo))
                return false;
            foreach (var algId in EnumHashAlgs())
                if (algId == oidInfo.Algid)
                    return true;
            return false;
        }

        private static bool FindOidInfo(string oid, ref WinCryptoApi.CRYPT_OID_INFO oidInfo)
        {
            // CryptFindOIDInfo takes the key as a pointer to an ANSI OID string when
            // CRYPT_OID_INFO_OID_KEY is passed.
            using (var pOid = new WinCryptoApi.SafeHGlobalHandle(Marshal.StringToHGlobalAnsi(oid)))
            {
                IntPtr pInfo = WinCryptoApi.CryptFindOIDInfo(WinCryptoApi.CRYPT_OID_INFO_OID_KEY, pOid.DangerousGetHandle(), WinCryptoApi.CRYPT_HASH_ALG_OID_GROUP_ID);
                if (pInfo == IntPtr.Zero)
                    return false;
                // The returned pointer refers to CryptoAPI's own OID table, so the struct is
                // copied and nothing is freed.
                oidInfo = (WinCryptoApi.CRYPT_OID_INFO)Marshal.PtrToStructure(pInfo, typeof(WinCryptoApi.CRYPT_OID_INFO));
                return true;
            }
        }

        // Идентификаторы алгоритмов хэширования из перечня PP_ENUMALGS провайдера.
        private System.Collections.Generic.List<uint> EnumHashAlgs()
        {
            var result = new System.Collections.Generic.List<uint>();
            int size = Marshal.SizeOf(typeof(WinCryptoApi.PROV_ENUMALGS));
            using (var pAlg = new WinCryptoApi.SafeHGlobalHandle(size))
            {
                // CRYPT_FIRST restarts the provider's algorithm list and CRYPT_NEXT continues it;
                // the loop ends when the call fails, which happens at the end of the list or on an
                // error.
                uint flags = WinCryptoApi.CRYPT_FIRST;
                uint cb = (uint)size;
                while (WinCryptoApi.CryptGetProvParam(handle, WinCryptoApi.PP_ENUMALGS, pAlg.DangerousGetHandle(), ref cb, flags))
                {
                    var alg = (WinCryptoApi.PROV_ENUMALGS)Marshal.PtrToStructure(pAlg.DangerousGetHandle(), typeof(WinCryptoApi.PROV_ENUMALGS));
                    // The algorithm class is held in bits 13–15 of an ALG_ID, so the mask 0xE000
                    // isolates it; for example, CALG_SHA1 0x8004 & 0xE000 = 0x8000 =
                    // ALG_CLASS_HASH.
                    if ((alg.aiAlgid & (7 << 13)) == WinCryptoApi.ALG_CLASS_HASH)
                        result.Add(alg.aiAlgid);
                    flags = WinCryptoApi.CRYPT_NEXT;
                    // Each call overwrites cb with the number of bytes it wrote, so cb is reset to
                    // the full buffer size before the next call.
                    cb = (uint)size;
                }
            }
            return result;
        }

        protected override bool ReleaseHandle()
        {
            // The SafeHandle calls this only for an owned handle that is neither 0 nor -1.
            return WinCryptoApi.CryptReleaseContext(handle, 0);
        }
    }
}
