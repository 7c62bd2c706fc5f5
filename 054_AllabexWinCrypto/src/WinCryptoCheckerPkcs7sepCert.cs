/*
 * Checks a detached PKCS#7 signature whose signer certificate arrives separately as Base64. The
 * constructor decodes the certificate once, and each Check inserts it into an in-memory copy of
 * the signature before passing that copy to the inherited PKCS#7 Check.
 */
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using Allabex.WinCrypto.Misc;
using Allabex.WinCrypto.PKCS7;

namespace Allabex.WinCrypto
{
    internal class WinCryptoCheckerPkcs7sepCert : WinCryptoCheckerPkcs7
    {
        /// <summary>
        /// Decoded once per instance and inserted again into the signature on every Check call.
        /// </summary>
        protected X509Certificate2 m_cert;
        
        public WinCryptoCheckerPkcs7sepCert(string certB64)
        {
            m_cert = new X509Certificate2(Convert.FromBase64String(certB64));
        }

        public override CheckStatus Check(Stream data, Stream signature, CheckParams checkParams, bool sigIsBase64 = false)
        {
            WinCryptoNLogWrapper.InfoFormat("Check stream sep Cert: checkParams=[{0}]", checkParams);
            
            using(var perfCount = new PerformanceCounter(false, true, "Check stream sep Cert"))
            {
                
                using (MemoryStream msWithCert = new MemoryStream())
                {
                    WinCryptoNLogWrapper.InfoFormat("Check stream separate Cert: checkParams=[{0}]", checkParams);
                    // sigIsBase64 is used only here. The combined signature in msWithCert is
                    // passed to base.Check without the flag, so base reads it as raw bytes.
                    Pkcs7.InsertCertToPKCS7(signature, m_cert, msWithCert, sigIsBase64);
                    
                    perfCount.Lap("cert to signature inserted");
                    
                    msWithCert.Seek(0, SeekOrigin.Begin);
                    // Logs the whole combined signature as Base64; ToArray copies the entire
                    // buffer no matter where the position is.
                    WinCryptoNLogWrapper.InfoFormat("Check stream separate Cert: cert inserted. sigWCert=[{0}]",
                        Convert.ToBase64String(msWithCert.ToArray()));
                    
                    // Rewinds after logging so base.Check starts reading the combined signature
                    // from its first byte.
                    msWithCert.Seek(0, SeekOrigin.Begin);
                    CheckStatus result = base.Check(data, msWithCert, checkParams);
                    perfCount.Lap("signature checked");
                    
                    return result;
                }
            }
            
        }
    }

}
