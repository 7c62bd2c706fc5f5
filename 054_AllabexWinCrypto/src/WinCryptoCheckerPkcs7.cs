/*
 * Verifies a detached PKCS#7/CMS signature over a data stream and, when asked, builds an HTML
 * report of the result. Check reads all of the content and the signature into memory and decodes
 * the signature against that content. It then checks the signature mathematically and hands the
 * first signer's certificate to the inherited CheckCertificate, filling a single CheckStatus along
 * the way. GetHtmlProtocol reads that finished CheckStatus, so it has to run after both the math
 * and the certificate checks. It builds each signer's section from the private Html* helpers and
 * Attrs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Allabex.WinCrypto.Misc;
using Allabex.WinCrypto.PKCS7;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Works only on in-memory copies of its inputs. Because the signature is treated as detached,
    /// the same content bytes must be passed as data on every check.
    /// </summary>
    public class WinCryptoCheckerPkcs7 : WinCryptoChecker
    {
        /// <summary>
        /// Each null argument throws ArgumentNullException before anything is logged. sigIsBase64
        /// decides whether the signature bytes are decoded from Base64 text before CMS decoding.
        /// Only a CryptographicException from decoding or verification becomes a status; any other
        /// exception reaches the outer catch, is logged and is rethrown.
        /// </summary>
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
            
            // The counter records a lap after the math check and another after HTML generation, so
            // timings split the work into those stages.
            using(var perfCount = new PerformanceCounter(false, true, "Check stream"))
            {
                WinCryptoNLogWrapper.InfoFormat("Check stream ");     
                try
                {
                    // The whole data stream is buffered, and ContentInfo holds it as the detached
                    // content that the signature's digest is checked against.
                    ContentInfo contentInfo = new ContentInfo(WinCryptoSigner.ReadFullStream(data));
                    // Passing true marks the CMS as detached, so Decode does not expect content
                    // inside the signature and verification uses contentInfo instead.
                    SignedCms cms = new SignedCms(contentInfo, true);
                
                    try
                    {
                        cms.Decode(sigIsBase64 ? WinCryptoSigner.ReadFullStreamFromBase64(signature) : WinCryptoSigner.ReadFullStream(signature));
                        // verifySignatureOnly is true, so only the signature value is checked
                        // here. The signer certificate's chain and validity are not checked at
                        // this point; that is left to CheckCertificate below.
                        cms.CheckSignature(true);
                        checkStatus.AddMathMessage(LocalizableResources.WinCryptoCheckerPkcs7_Check_Подпись_верна_);
                        checkStatus.IsMathValid = true;
                    }
                    catch (CryptographicException cryptoEx)
                    {
                        // GetErrCode turns the exception into a numeric code, which is then
                        // formatted as eight upper-case hex digits with leading zeros for
                        // comparison and display.
                        checkStatus.ErrorMathCode = GetErrCode(cryptoEx);
                        //проверим - если проверка не удалась по VipNet причине, то скажем, что подпись верна
                        
                        var messageCodeFrmt = checkStatus.ErrorMathCode.ToString("X8");
                        // Only an exact match with this literal is reported as a valid signature.
                        // ErrorMathCode is reset to 0 afterwards, so callers see no error code for
                        // that case.
                        if (messageCodeFrmt == "80070000")
                        {
                            checkStatus.AddMathMessage(LocalizableResources.WinCryptoCheckerPkcs7_Check_Подпись_верна_);
                            checkStatus.IsMathValid = true;
                            WinCryptoNLogWrapper.InfoFormat("Проверка математической корректности VipNet CSP вернуло это: ({0})[{1}].", messageCodeFrmt, cryptoEx);
                            checkStatus.ErrorMathCode = 0;
                        }
                        else
                        {
                            // Any other code leaves the math result false and appends the
                            // exception message followed by the hex code in parentheses.
                            checkStatus.IsMathValid = false;
                            checkStatus.AddMathMessage(String.Format("{0}({1})", GetMessage(cryptoEx), messageCodeFrmt));
                            WinCryptoNLogWrapper.InfoFormat("Проверка математической корректности: ({0})[{1}].", messageCodeFrmt, cryptoEx);
                        }
                    }

                    perfCount.Lap("Math checked");
                    WinCryptoNLogWrapper.InfoFormat("Math checked");
                    // Only the first signer's certificate is checked and stored. With no signers,
                    // Certificate is null and both the certificate check and the HTML report are
                    // skipped, leaving only the math result.
                    X509Certificate2 cert = checkStatus.Certificate = (cms.SignerInfos.Count == 0) ? null : cms.SignerInfos[0].Certificate;
                    if (cert != null)
                    {
                        CheckCertificate(cert, checkParams, checkStatus);
                        WinCryptoNLogWrapper.InfoFormat("Certificate checked " + DateTime.Now.ToString("HH:mm:ss"));
                        // The report is built only after CheckCertificate, so it can include the
                        // chain result and chain message.
                        if (checkParams.GenerateHtml) {
                            checkStatus.ExtendedInfo = GetHtmlProtocol(cms, checkStatus);
                            perfCount.Lap("html generated");
                            
                        }      
                    }
                }
                catch (Exception ex)
                {
                    // Stream positions are logged only for seekable streams, and n/a otherwise.
                    // The original exception is then rethrown unchanged.
                    WinCryptoNLogWrapper.ErrorFormat("Check stream ошибка при проверке: dataP=[{0}], signatureP=[{1}], checkParams=[{2}], checkStatus=[{3}] exception=[{4}]",
                        data.CanSeek ? (object)data.Position : "n/a", signature.CanSeek ? (object)signature.Position : "n/a", checkParams, checkStatus, ex);
                    throw;
                }
            }
          
          
         
            WinCryptoNLogWrapper.InfoFormat("Check stream return checkStatus=[{0}]", checkStatus);
            return checkStatus;
        }

        /// <summary>
        /// Emits one complete &lt;html&gt; fragment per signer and joins them, so two signers yield
        /// two html documents in one string, and no signers yield an empty string. The status rows
        /// all come from the same CheckStatus, so every signer section shows the same overall
        /// result.
        /// </summary>
        public static string GetHtmlProtocol(SignedCms cms, CheckStatus checkStatus)
        {
            string checkResult;
            var sb = new StringBuilder();
            var signerInfoEnum = cms.SignerInfos.GetEnumerator();
            while (signerInfoEnum.MoveNext())
            {
                SignerInfo si = signerInfoEnum.Current;

                sb.AppendFormat("<html xmlns:msxsl=\"urn:schemas-microsoft-com:xslt\" xmlns:fo=\"http://www.w3.org/1999/XSL/Format\"><center><b>{0}</b></center><table><tr><td colspan=\"2\"><b>{1}</b></td></tr><!--Status-->",
                    LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Подписи, LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Параметры_подписи);
                sb.AppendFormat("<tr><td valign=\"top\">{0}</td><td><table>", LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус);

                // A chain result of null does not fail the overall status, but the math result
                // must be exactly true. For example, math true with chain null picks the first
                // text, while math null picks the second.
                checkResult = (checkStatus.IsMathValid == true && checkStatus.IsChainValid != false)
                                  ? LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Подпись_верна
                                  : LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Одна_или_несколько_проверок_окончились_неудачей;

                sb.AppendFormat(
                        "<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1}</td></tr><tr><td align=\"left\" valign=\"Top\">{2}</td><td align=\"justify\" valign=\"Top\">{3}</td></tr><tr><td align=\"left\" valign=\"Top\">{4}</td><td align=\"justify\" valign=\"Top\">{5}</td></tr>",
                        LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Общий_статус_подписи,
                        checkResult,
                        LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_математической_корректности, checkStatus.MathMessage,
                        LocalizableResources.WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_сертификата, checkStatus.ChainMessage);

                sb.AppendFormat("</table></td></tr>");

                // HtmlSignerInfo and HtmlSignerCertInfo both dereference the certificate, so they
                // are called only when the signer carries one.
                if (si.Certificate != null)
                {
                    sb.Append(HtmlSignerInfo(si));
                    sb.Append(HtmlSignerCertInfo(si.Certificate));
                }
                sb.Append(HtmlSignerCertSignInfo(si));
                sb.Append(HtmlSignerAtts(si));

                sb.Append("</table></html>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds two-cell label/value rows for one signer. The issuer is HTML-encoded, while
        /// version, serial number, OIDs and hash strings are inserted as they are. The caller
        /// guarantees a non-null Certificate.
        /// </summary>
        private static string HtmlSignerInfo(SignerInfo pSignerInfo)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1}</td></tr>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerInfo_Версия, pSignerInfo.Version);
            sb.AppendFormat("<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1}</td></tr>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerInfo_Издатель, WebUtility.HtmlEncode(pSignerInfo.Certificate.Issuer));
            sb.AppendFormat("<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1}</td></tr>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerInfo_Серийный_номер, pSignerInfo.Certificate.SerialNumber);
            // The digest algorithm comes from the signer info itself, while the signature
            // algorithm on the next row is read from the certificate.
            sb.AppendFormat(
                "<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1} ({2})</td></tr>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_хэширования, pSignerInfo.DigestAlgorithm.Value,
                pSignerInfo.DigestAlgorithm.FriendlyName);
            sb.AppendFormat(
                "<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1} ({2})</td></tr>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_подписи, pSignerInfo.Certificate.SignatureAlgorithm.Value,
                pSignerInfo.Certificate.SignatureAlgorithm.FriendlyName);
            sb.AppendFormat("<tr><td align=\"left\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1}</td></tr>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerInfo_Значение_зашифрованного_хэша, pSignerInfo.Certificate.GetCertHashString());

            return sb.ToString();
        }

        /// <summary>
        /// Renders the certificate as nested tables: basic fields, the validity period, the
        /// subject, the public key and then every extension. Issuer, subject and extension values
        /// are HTML-encoded; NotBefore and NotAfter use default DateTime formatting.
        /// </summary>
        private static string HtmlSignerCertInfo(X509Certificate2 pCertInfo)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("<tr><td colspan=\"2\">{0}</td></tr><tr><td colspan=\"2\"><table><tr><td width=\"20\"></td><td>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Сертификат_подписи);

            sb.AppendFormat("<p>{0}</p>{1}:<table class=\"Cert_params\"><tr><td width=\"20\"></td><td>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Информация_о_сертификате, LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Параметры_сертификата);
            sb.AppendFormat("<p>{0}: {1}</p>", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Версия, pCertInfo.Version);
            sb.AppendFormat("<p>{0}: {1}</p>", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Серийный_номер, pCertInfo.SerialNumber);
            sb.AppendFormat("<p>{0}: {1}</p>", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Издатель, WebUtility.HtmlEncode(pCertInfo.Issuer));
            sb.AppendFormat("<p>{0}: {1} UTC<br />{2}: {3} UTC</p>", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_с, pCertInfo.NotBefore,
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_по, pCertInfo.NotAfter);
            sb.AppendFormat("<p>{0}: {1}</p>", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Владелец, WebUtility.HtmlEncode(pCertInfo.Subject));
            // The public key is shown as its algorithm OID with friendly name, followed by the
            // encoded key bytes rendered by Format(false) on a single line.
            sb.AppendFormat(
                "{0}: <table><tr><td width=\"20\"></td><td><p>{1}: {2} ({3})</p><p>{4}: {5}</p></td></tr></table>",
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Открытый_ключ, LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Алгоритм_открытого_ключа, pCertInfo.PublicKey.Oid.Value,
                pCertInfo.PublicKey.Oid.FriendlyName,
                LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение_открытого_ключа,
                pCertInfo.PublicKey.EncodedKeyValue.Format(false));

            sb.AppendFormat("<p>{0}:<br/>", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Расширения_сертификата);

            var extensionEnum = pCertInfo.Extensions.GetEnumerator();
            while (extensionEnum.MoveNext())
            {
                var ext = extensionEnum.Current;

                // Each extension is listed by OID and friendly name, with an extra marker appended
                // when it is critical.
                sb.AppendFormat("{0} ({1})", ext.Oid.Value, ext.Oid.FriendlyName);
                if (ext.Critical)
                    sb.AppendFormat(",{0}", LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_критическое_расширение);
                sb.AppendFormat(":<br />");

                // Pairing the raw extension bytes with their OID lets Format render known
                // extension types as readable text instead of bare bytes. The result is encoded
                // before insertion because it can contain markup characters.
                AsnEncodedData nas1 = new AsnEncodedData(ext.Oid, ext.RawData);
                sb.AppendFormat("{0}: <table><tr><td width=\"20\"></td><td>{1}</td></tr></table></p>",
                    LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение, WebUtility.HtmlEncode(nas1.Format(false)));
            }

            // Closes the extensions paragraph and the two nested tables opened at the start of
            // this method.
            sb.AppendFormat("</p></td></tr></table>");

            sb.AppendFormat("</td></tr></table></td></tr>");

            return sb.ToString();
        }

        private static string HtmlSignerCertSignInfo(SignerInfo pSignerInfo)
        {
            var sb = new StringBuilder();
            return sb.ToString();
        }

        /// <summary>
        /// Produces nothing when the signer has neither signed nor unsigned attributes. Otherwise
        /// it writes a header row and then, in one nested table, the signed attributes followed by
        /// the unsigned ones.
        /// </summary>
        private static string HtmlSignerAtts(SignerInfo pSignerInfo)
        {
            var sb = new StringBuilder();

            if (pSignerInfo.SignedAttributes.Count > 0 || pSignerInfo.UnsignedAttributes.Count > 0)
            {
                sb.AppendFormat("<tr><td align=\"left\" valign=\"Top\" colspan=\"2\">{0}</td></tr><tr><td colspan=\"2\"><table>",
                    LocalizableResources.WinCryptoCheckerPkcs7_HtmlSignerAtts_Атрибуты);

                sb.AppendFormat(Attrs(pSignerInfo.SignedAttributes));
                sb.AppendFormat(Attrs(pSignerInfo.UnsignedAttributes));
                sb.Append("</table></td></tr>");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one three-cell row per attribute: an indent cell, the OID with any label added
        /// below, and a remark cell. Attribute values themselves are never rendered.
        /// </summary>
        private static string Attrs(CryptographicAttributeObjectCollection attrs)
        {
            var sb = new StringBuilder();

            string attrOidName = "";
            string Remark = "";
            var coEnum = attrs.GetEnumerator();
            while (coEnum.MoveNext())
            {
                CryptographicAttributeObject co = coEnum.Current;
                // Remark is reset for each attribute so that one attribute's remark cannot carry
                // over into the next row.
                Remark = "";
                if (String.IsNullOrEmpty(co.Oid.FriendlyName))
                {
                    // Without a friendly name only the dotted OID is shown; with one, the name
                    // goes on a second line in parentheses.
                    attrOidName = co.Oid.Value;
                }
                else
                {
                    attrOidName = String.Format("{0}<br />({1})", co.Oid.Value, co.Oid.FriendlyName);
                }

                var oValue = co.Oid.Value;
                // The first OID in this chain gets a non-empty remark and the second keeps an
                // empty one. Each later OID appends a label line to the name. An OID that matches
                // none of them is written with only its name text.
                if (
                    oValue == "1.2.840.113549.1.9.3"
                    )
                {
                    Remark = "N/A";
                }
                else if (
                    oValue == "1.2.840.113549.1.9.16.2.24"
                    )
                {
                    Remark = "";
                }
                else if (
                    oValue == "1.2.840.113549.1.9.16.2.14" //штамп времени на подпись
                    )
                {
                    attrOidName += "<br />(" + LocalizableResources.WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_подпись + ")";

                }
                else if (
                    oValue == "1.2.840.113549.1.9.16.2.25" //штамп времени на доказательства подписи
                    )
                {
                    attrOidName += "<br />(" + LocalizableResources.WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_доказательства_подписи + ")";
                }
                else if (
                    oValue == "1.2.840.113549.1.9.16.2.23" //Дополнительные вложенные сертификаты
                    )
                {
                    attrOidName += "<br />(" + LocalizableResources.WinCryptoCheckerPkcs7_Attrs_Дополнительные_вложенные_сертификаты + ")";
                }
                else if (               //Set of otherSigCert
                    oValue == "1.2.840.113549.1.9.16.2.19"
                    )
                {
                    // These last three OIDs get fixed English labels, whereas the earlier branches
                    // use localized resources.
                    attrOidName += "<br />(id-aa-ets-otherSigCert)";
                }
                else if (               //Set of certificateRefs
                    oValue == "1.2.840.113549.1.9.16.2.21"
                    )
                {
                    attrOidName += "<br />(id-aa-ets-certificateRefs)";
                }
                else if (               //Set of revocationRefs
                    oValue == "1.2.840.113549.1.9.16.2.22"
                    )
                {
                    attrOidName += "<br />(id-aa-ets-revocationRefs)";
                }
                sb.AppendFormat(
                        "<tr><td width=\"20\"></td><td align=\"justify\" valign=\"Top\">{0}</td><td align=\"justify\" valign=\"Top\">{1}</td></tr>",
                        attrOidName, Remark);
            }

            return sb.ToString();
        }
    }
}
