using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.Smev3.Utils;

using OriginalSignerInfo = System.Security.Cryptography.Pkcs.SignerInfo;
using OriginalSignedCms = System.Security.Cryptography.Pkcs.SignedCms;

#pragma warning disable CS1591
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Расширения для <see cref="ISmev3SendAttachments"/>.
    /// </summary>
    public static class Smev3SendAttachmentsExtension
    {
        /// <summary>
        /// Получает список вложений с определённым способом передачи файла.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.1.1 и SMEV 4.1.2.1.3.11.1.1
        /// </remarks>
        /// <param name="attachments">Вложения.</param>
        /// <param name="transportType">Способ передачи файла.</param>
        /// <returns>Вложения определённого типа или <c>null</c>, если вложений нет.</returns>
        public static List<Smev3SendAttachment> GetAttachments(this ISmev3SendAttachments attachments, Smev3TransportType transportType)
        {
            // Returns null rather than an empty list when there are no attachments, so callers
            // must check for null.
            if (attachments?.Attachments is null || attachments.Attachments.Count == 0) return null;

            return attachments.Attachments.Where(attachment => attachment.TransportType == transportType).ToList();
        }

        /// <summary>
        /// Подготавливает вложения к отправке в СМЭВ 3.
        /// </summary>
        /// <param name="attachments">Вложения.</param>
        /// <param name="certificate">Сертификат.</param>
        public static void PrepareAttachments(this ISmev3SendAttachments attachments, X509Certificate2 certificate)
        {
            // Nothing is prepared when the list is null or empty, so FixTransportType never sees
            // an empty list.
            if (attachments?.Attachments is null || attachments.Attachments.Count == 0) return;

            // Every attachment is signed and hashed before the transport type is chosen.
            attachments.Attachments.ForEach(attachment => attachment.PrepareAttachment(certificate));
            FixTransportType(attachments);
        }

        private static void FixTransportType(ISmev3SendAttachments attachments)
        {
            // The sum is an int, so a total above int.MaxValue bytes overflows; any null Data
            // throws here.
            int sumLength = attachments.Attachments.Sum(attachment => attachment.Data.Length);
            // 5242880 bytes is 5 MiB: a total under it uses MTOM, 5 MiB or more uses FSUpload.
            var transportType = sumLength < 5242880 ? Smev3TransportType.MTOM : Smev3TransportType.FSUpload;

            // All attachments get the same transport type, replacing any type set on them before.
            attachments.Attachments.ForEach(attachment => attachment.TransportType = transportType);
        }
    }
}
