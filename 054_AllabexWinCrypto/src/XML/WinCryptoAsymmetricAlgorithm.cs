/*
 * Adapts a certificate key held by a CryptoAPI provider to the .NET AsymmetricAlgorithm model, so
 * XML signature code can sign and verify through it. The constructor picks the provider, either
 * from the certificate's private key container or from the hash algorithm tied to the
 * certificate's signature algorithm. It then imports the certificate's public key into a key
 * handle. CreateSignature and VerifySignature both build a WinCryptoHash from an already computed
 * hash value, then call CryptSignHash or CryptVerifySignature on it. Most other
 * AsymmetricAlgorithm and ICspAsymmetricAlgorithm members only log and throw
 * NotImplementedException.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using Allabex.WinCrypto.XML;
using System.Security.AccessControl;
namespace Allabex.WinCrypto.XML
{
    public class WinCryptoAsymmetricAlgorithm : AsymmetricAlgorithm, ICspAsymmetricAlgorithm
    {
	    /// <summary>
	    /// This provider context is used to build hash objects and, when signing, to reach the
	    /// private key by its key spec.
	    /// </summary>
	    protected WinCryptoProvider m_provider;
	    private CspKeyContainerInfo m_CspKeyContainerInfo;
	    /// <summary>
	    /// Holds the public key imported from the certificate in the constructor; VerifySignature
	    /// checks signatures against this handle.
	    /// </summary>
	    protected WinCryptoApi.SafeCryptKeyHandle m_publicKey = WinCryptoApi.SafeCryptKeyHandle.InvalidHandle;

        /// <summary>
        /// A certificate with a private key also overwrites the global WinCryptoConfig.ProviderType
        /// and StoreLocation. WinCryptoHashAlgorithm instances created afterwards therefore get
        /// their hash object from a provider of the same type. A provider type of 0 in the key info
        /// falls back to 75, the same value WinCryptoConfig sets by default.
        /// </summary>
        public WinCryptoAsymmetricAlgorithm(X509Certificate2 cert, StoreLocation location)
        {
            if (cert.HasPrivateKey)
            {
                m_provider = new WinCryptoProvider();
                m_provider.DetermineProvider(cert, location);
                WinCryptoConfig.ProviderType = (int)(m_provider.CryptoKeyProvInfo.dwProvType == 0 ? 75 : m_provider.CryptoKeyProvInfo.dwProvType);
                WinCryptoConfig.StoreLocation = location;
                WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm ctor cert private");
            }
            else if (WinCryptoApi.HashAlgBySignAlg.ContainsKey(cert.SignatureAlgorithm.Value))
            {
                string hashAlgType = WinCryptoApi.HashAlgBySignAlg[cert.SignatureAlgorithm.Value];
                m_provider = WinCryptoProvider.GetProviderByHashAlg(hashAlgType);
            }
            else
            {
                throw new CryptographicException("Can not found hash alg by signature alg [{0}]", cert.SignatureAlgorithm.Value);
            }
            // Reads the native CERT_CONTEXT behind the certificate handle, then its CERT_INFO, to
            // reach SubjectPublicKeyInfo.
            WinCryptoApi.CERT_CONTEXT context =
                (WinCryptoApi.CERT_CONTEXT)Marshal.PtrToStructure(cert.Handle, typeof(WinCryptoApi.CERT_CONTEXT));
            WinCryptoApi.CERT_INFO certInfo =
                (WinCryptoApi.CERT_INFO)Marshal.PtrToStructure(context.pCertInfo, typeof(WinCryptoApi.CERT_INFO));
            // The public key info is copied into unmanaged memory because CryptImportPublicKeyInfo
            // takes a pointer. DestroyStructure frees what the marshaler allocated for the
            // structure's fields. FreeHGlobal in the finally block frees the block itself, even if
            // the import throws.
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(certInfo.SubjectPublicKeyInfo));
            try
            {
                Marshal.StructureToPtr(certInfo.SubjectPublicKeyInfo, pInfo, false);
                // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING
                WinCryptoApi.CryptImportPublicKeyInfo(m_provider, 0x00010001u, pInfo, ref m_publicKey);
                Marshal.DestroyStructure(pInfo, typeof(WinCryptoApi.CERT_PUBLIC_KEY_INFO));
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
            }
        }

        #region -- virtual methods --

        public byte[] ExportCspBlob(bool includePrivateParameters)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm ExportCspBlob");
            throw new NotImplementedException("WinCryptoAsymmetricAlgorithm ExportCspBlob");
        }

        public void ImportCspBlob(byte[] rawData)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm ImportCspBlob");
            throw new NotImplementedException("WinCryptoAsymmetricAlgorithm ImportCspBlob");
        }

        /// <summary>
        /// Each read builds a new CspKeyContainerInfo from the current global provider type, not
        /// from this instance's provider.
        /// </summary>
        public CspKeyContainerInfo CspKeyContainerInfo 
	    { 
		    get
		    {
			    WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm CspKeyContainerInfo");
			    return new CspKeyContainerInfo(
					new CspParameters(WinCryptoConfig.ProviderType));
		    }
		    private set { m_CspKeyContainerInfo = value; }
	    }

        public override void FromXmlString(string xmlString)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm FromXmlString");
            throw new NotImplementedException("WinCryptoAsymmetricAlgorithm FromXmlString");
        }

        public override string ToXmlString(bool includePrivateParameters)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm ToXmlString");
            throw new NotImplementedException("WinCryptoAsymmetricAlgorithm ToXmlString");
        }

        public override String SignatureAlgorithm
	    {
		    get
		    {
			    WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm SignatureAlgorithm");
			    throw new NotImplementedException("WinCryptoAsymmetricAlgorithm SignatureAlgorithm");
		    }
	    }
	    public override String KeyExchangeAlgorithm
	    {
		    get
		    {
			    WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm KeyExchangeAlgorithm");
				throw new NotImplementedException("WinCryptoAsymmetricAlgorithm KeyExchangeAlgorithm");
		    }
	    }

        /// <summary>
        /// The input is a finished hash value, not the data itself. WinCryptoHash loads it into a
        /// hash object, using the OID that the provider reports as its hash algorithm.
        /// CryptSignHash is called twice: first with a null buffer to get sigLen, then into a
        /// pinned managed array of that length. The signature is returned in the byte order
        /// CryptSignHash writes it; WinCryptoSignatureFormatter reverses it afterwards.
        /// </summary>
        public virtual byte[] CreateSignature(byte[] hash)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm CreateSignature");

            if (hash == null)
                throw new ArgumentNullException("hash");

            // A second wrapper over the same native handle, used here only to ask which hash
            // algorithm the provider uses.
            WinCryptoProvider prov = new WinCryptoProvider(m_provider.DangerousGetHandle());
            
            WinCryptoApi.CRYPT_OID_INFO oidInfo = new WinCryptoApi.CRYPT_OID_INFO();
            if (!prov.GetHashAlgorithm(ref oidInfo))
                throw new CryptographicException("GetHashAlgorithm");            
            using (var hashHandle = new WinCryptoHash(m_provider, hash, oidInfo.pszOID))
            {
                uint sigLen = 0;
                if (!WinCryptoApi.CryptSignHash(hashHandle.DangerousGetHandle(), m_provider.CryptoKeyProvInfo.dwKeySpec,
                     string.Empty, 0, System.IntPtr.Zero, ref sigLen))
                {
                    throw WinCryptoApi.GetCryptographicException("CryptSignHash(1)");
                }

                var sig = new byte[sigLen];
                using (var pinnedSig = new AutoPinner(sig))
                {
                    if (!WinCryptoApi.CryptSignHash(hashHandle.DangerousGetHandle(),
                                m_provider.CryptoKeyProvInfo.dwKeySpec, string.Empty, 0, pinnedSig, ref sigLen))
                    {
                        throw WinCryptoApi.GetCryptographicException("CryptSignHash(2)");
                    }
                    WinCryptoNLogWrapper.InfoFormat("CreateSignature: hash=[{0}] signature=[{1}]", Convert.ToBase64String(hash), Convert.ToBase64String(sig));
                    return sig;
                }
            }
        }
        /// <summary>
        /// Looks up the provider's hash algorithm OID the same way CreateSignature does, then hands
        /// off to the three-argument overload.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public virtual bool VerifySignature(byte[] hash, byte[] signature)
        {
            WinCryptoProvider prov = new WinCryptoProvider(m_provider.DangerousGetHandle());
            WinCryptoApi.CRYPT_OID_INFO oidInfo = new WinCryptoApi.CRYPT_OID_INFO();
            if (!prov.GetHashAlgorithm(ref oidInfo))
                throw new CryptographicException("GetHashAlgorithm");
            return VerifySignature(hash, oidInfo.pszOID, signature);
        }
        /// <summary>
        /// Unlike CheckSign in WinCryptoTypeSignSimply, a failed check returns false instead of
        /// throwing; the exception built by GetCryptographicException is only logged. A null hash
        /// or signature throws ArgumentNullException before any native call. The check uses
        /// m_publicKey from the certificate, not a key from the provider's container.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public virtual bool VerifySignature(byte[] hash, String hashAlg, byte[] signature)
        {
	        WinCryptoNLogWrapper.InfoFormat("WinCryptoAsymmetricAlgorithm VerifySignature");
            if (hash == null)
                throw new ArgumentNullException("hash");
            if (signature == null)
                throw new ArgumentNullException("signature");
            WinCryptoNLogWrapper.InfoFormat("VerifySignature: hash=[{0}], hashAlg=[{1}], sig=[{2}]", Convert.ToBase64String(hash), hashAlg, Convert.ToBase64String(signature));
            using (var hashHandle = new WinCryptoHash(m_provider, hash, hashAlg))
            {
                using (var pinnedSig = new AutoPinner(signature))
                {
                    var res = WinCryptoApi.CryptVerifySignature(hashHandle.DangerousGetHandle(), 
                                        pinnedSig, signature.Length, m_publicKey.DangerousGetHandle(), 
                                        "", 0);
                    if (!res)
                    {
                        WinCryptoNLogWrapper.InfoFormat("CryptVerifySignature false=[{0}]", 
                            WinCryptoApi.GetCryptographicException("CryptVerifySignature").ToString());
                    }
                    return res;
                }
            }           
        }
        #endregion
    }
}
