using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

using Allabex.Core.Serialization.Json;
using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.Smev3.Utils;

using OriginalSignerInfo = System.Security.Cryptography.Pkcs.SignerInfo;
using OriginalSignedCms = System.Security.Cryptography.Pkcs.SignedCms;

#pragma warning disable CS1591
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Описывает вложение SOAP-запросов методов SendRequest и SendResponse.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.1.11.1 и SMEV 4.1.2.1.3.11.1
    /// </remarks>
    [Serializable]
    [JsonSerializable]
    public class Smev3SendAttachment
    {
        /// <summary>
        /// Определяет способ передачи файла.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.1 и SMEV 4.1.2.1.3.11.1.1
        /// </remarks>
        public Smev3TransportType TransportType { get; set; }

        /// <summary>
        /// Определяет имя файла.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.2 и SMEV 4.1.2.1.3.11.1.2
        /// </remarks>
        public string Name { get; set; }

        /// <summary>
        /// Определяет данные, переданные в составе вложения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.3 и SMEV 4.1.2.1.3.11.1.3
        /// </remarks>
        public byte[] Data { get; set; }

        /// <summary>
        /// Определяет идентификатор вложения, размещённого в файловом хранилище.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.5 и SMEV 4.1.2.1.3.11.1.5
        /// </remarks>
        public string UUID { get; set; }

        /// <summary>
        /// Определяет хэш-сумма вложения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.6 и SMEV 4.1.2.1.3.11.1.6
        /// </remarks>
        public string Hash { get; set; }

        /// <summary>
        /// Определяет MIME-тип файла.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.7 и SMEV 4.1.2.1.3.11.1.7
        /// </remarks>
        public string MimeType { get; set; }

        /// <summary>
        /// Определяет электронная подпись PKCS#7.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.8 и SMEV 4.1.2.1.3.11.1.8
        /// </remarks>
        public byte[] SignaturePKCS7 { get; set; }

        /// <summary>
        /// Подготавливает файл к отправке в СМЭВ 3. 
        /// </summary>
        /// <remarks>
        /// Если задать <see cref="SignaturePKCS7"/>, <paramref name="certificate"/> будет проигнорирован.
        /// </remarks>
        /// <param name="certificate">Сертификат.</param>
        public void PrepareAttachment(X509Certificate2 certificate)
        {
            // The MIME type is always recomputed from Name, so any MimeType set earlier is
            // overwritten.
            MimeType = GetMimeMapping(Name);

            // Only a missing signature triggers signing; an existing one is kept and the
            // certificate argument is ignored.
            if (SignaturePKCS7 is null)
            {
                // The detached signature covers Data, so Data must not change after this call or
                // the signature no longer matches.
                SignaturePKCS7 = Smev3SignerManager.Signer.SignPKCS7Detached(Data, certificate, Smev3SignerManager.LocalStoreLocation);
                // The hash is computed with the same certificate that signed, so hash and
                // signature agree on the key.
                Hash = Smev3SignerManager.Signer.ComputeHashB64(Data, certificate);
            }
            else
            {
                // The hash must follow the algorithm of the actual signer, so the signer
                // certificate is taken from the given signature.
                var signedCms = Smev3Sign.GetSignedCms(Data, SignaturePKCS7);
                // Only the first signer is used; further signers in the signature are not
                // considered.
                var signerCertificate = signedCms.SignerInfos[0].Certificate;
                Hash = Smev3SignerManager.Signer.ComputeHashB64(Data, signerCertificate);
            }
        }

        private static string GetMimeMapping(string fileName)
        {
            string mimeType = MimeMapping.GetMimeMapping(fileName);
            // The zip type is normalised to the standard application/zip whatever its letter case.
            if (string.Equals("application/x-zip-compressed", mimeType, StringComparison.InvariantCultureIgnoreCase))
                return "application/zip";

            return mimeType;
        }
    }
}
