/*
 * Verifies an XML signature: the SignedInfo text and signer certificate go to the constructor, and
 * the signed data and signature value go to Check. Check hashes the data with the hash algorithm
 * named in SignedInfo and compares that digest with the one recorded there. It then writes the
 * computed digest back, hashes SignedInfo, verifies the signature value over that hash with the
 * certificate's key, and passes the certificate to the inherited CheckCertificate. Both math
 * checks feed the same IsMathValid flag, so a failure in either makes it false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Allabex.Security.Signing;
using Allabex.WinCrypto.Misc;
using Allabex.WinCrypto.XML;
using System.Text;
using System.IO;

namespace Allabex.WinCrypto
{
    public class WinCryptoCheckerXml : WinCryptoChecker
    {
        private Encoding m_encoding;
        /// <summary>
        /// Parsed in the constructor using the certificate's public-key OID. Its HashOid selects
        /// the hash used for both the data digest and the SignedInfo digest.
        /// </summary>
        private SignedInfo m_signedInfo;
        protected X509Certificate2 m_cert;

        public WinCryptoCheckerXml(string signedInfo, string cert, Encoding encoding)
        {
            m_cert = new X509Certificate2(Convert.FromBase64String(cert));
            m_signedInfo = new SignedInfo(signedInfo, m_cert.PublicKey.Oid.Value, true);
            WinCryptoNLogWrapper.InfoFormat("WinCryptoCheckerXml ctor: signedInfo=[{0}], cert=[{1}]", signedInfo, cert);
            WinCryptoNLogWrapper.InfoFormat("WinCryptoCheckerXml ctor: m_cert.SignatureAlgorithm={0}-{1}, pub={2}-{3}, sihash={4}", 
                m_cert.SignatureAlgorithm.Value, m_cert.SignatureAlgorithm.FriendlyName, m_cert.PublicKey.Oid.Value, 
                m_cert.PublicKey.Oid.FriendlyName, m_signedInfo.HashOid);
            // Used to decode the data stream in Check.
            m_encoding = encoding;
        }

        public override CheckStatus Check(Stream data, Stream signature, CheckParams checkParams, bool sigIsBase64 = false)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (signature == null)
                throw new ArgumentNullException("signature");
            if (checkParams == null)
                throw new ArgumentNullException("checkParams");

            CheckStatus checkStatus = new CheckStatus();

            WinCryptoNLogWrapper.InfoFormat("Check stream: checkParams=[{0}]", checkParams);

            WinCryptoSignerXml xmlSigner = new WinCryptoSignerXml(new WinCryptoArgs(){HashAlgOid = m_signedInfo.HashOid});
            using(var perfCount = new PerformanceCounter(false, true, "Check stream"))
            {
                using (var srOrigin = new MemoryStream())
                {
                    // Decodes the data with the configured encoding, though a byte-order mark
                    // takes precedence, and leaves the caller's stream open. The text is
                    // re-encoded as UTF-8 into srOrigin, so the digest is always computed over
                    // UTF-8 bytes.
                    using (var sr = new StreamReader(data, m_encoding, true, 1024, true))
                    {
                        using (var srCannon = new StreamWriter(srOrigin, Encoding.UTF8))
                        {
                            using (MemoryStream hashStream = new MemoryStream())
                            {
                                srCannon.Write(sr.ReadToEnd());
                                srCannon.Flush();
                
                                srOrigin.Seek(0, SeekOrigin.Begin);
                                xmlSigner.HashData(srOrigin, m_signedInfo, hashStream);
                
                                // The comparison must run before the next line: HashValue still
                                // holds the digest read from SignedInfo, and replacing it makes
                                // the SignedInfo hashed below describe the actual data.
                                CheckHashInXml(m_signedInfo, hashStream.ToArray(), checkStatus);
                                m_signedInfo.HashValue = hashStream.ToArray();
                                perfCount.Lap("CheckHashInXml");
                            }
                        }
                    }
                }
                using (MemoryStream hashSI = new MemoryStream())
                {
                    xmlSigner.HashSignedInfo(m_signedInfo, hashSI);
                
                    // The decoded signature bytes are reversed end to end before verification, so
                    // for example 0A 0B 0C is passed on as 0C 0B 0A.
                    IEnumerable<byte> sig = (sigIsBase64 ? WinCryptoSigner.ReadFullStreamFromBase64(signature) : WinCryptoSigner.ReadFullStream(signature))
                        .ToArray().Reverse();
                    
                    CheckSignatureInXml(hashSI.ToArray(), m_signedInfo.HashOid, sig.ToArray(), checkStatus);
                    perfCount.Lap("CheckSignatureInXml");
                }
                CheckCertificate(m_cert, checkParams, checkStatus);
                perfCount.Lap("CheckCertificate");
            }
          
            return checkStatus;
        }
        private void CheckSignatureInXml(byte[] hash, string hashAlgOid, byte[] signature, CheckStatus checkStatus)
        {
            var crypto = new WinCryptoAsymmetricAlgorithm(m_cert, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            bool result = crypto.VerifySignature(hash, hashAlgOid, signature);
            
            // A null IsMathValid counts as true, so the first check sets the flag to its own
            // result and later checks can only clear it. For example, a matching hash followed by
            // a failed signature ends as false.
            checkStatus.IsMathValid = (!checkStatus.IsMathValid.HasValue || checkStatus.IsMathValid.Value) && result;
            checkStatus.AddMathMessage(result ? LocalizableResources.WinCryptoCheckerXml_CheckSignatureInXml_Подпись_верна_ : LocalizableResources.WinCryptoCheckerXml_CheckSignatureInXml_Неверная_подпись_);
        }

        private void CheckHashInXml(SignedInfo signedInfo, byte[] hash, CheckStatus checkStatus)
        {
            bool result = signedInfo.HashValue.SequenceEqual(hash);
            // Uses the same combining rule as CheckSignatureInXml. A message is added only on a
            // mismatch, and in that case SignedInfo and the computed digest in Base64 are logged.
            checkStatus.IsMathValid = (!checkStatus.IsMathValid.HasValue || checkStatus.IsMathValid.Value) && result;
            if (!result)
            {
                checkStatus.AddMathMessage(LocalizableResources.WinCryptoCheckerXml_CheckHashInXml_Хэш_данных_не_совпадает_);
                WinCryptoNLogWrapper.InfoFormat("CheckHashInXml: signedInfo=[{0}], hashInBase64=[{1}]", signedInfo.GetString(), Convert.ToBase64String(hash));
            }
        }
    }
}
