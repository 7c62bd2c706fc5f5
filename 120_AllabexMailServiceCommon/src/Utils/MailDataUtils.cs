using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.MailService.Common.Utils
{
    /// <summary>
    /// Helpers of mail messages.
    /// </summary>
    public static class MailDataUtils
    {
        /// <summary>
        /// Hash of what the signature of a message covers: subject, body, sender, recipients and
        /// attached files (names and contents), as upper-case hex SHA-256.
        /// </summary>
        public static string GetHash(MailData mailData)
        {
            var text = new StringBuilder();
            text.Append(mailData.Theme).Append('\n');
            text.Append(mailData.Body).Append('\n');
            text.Append(mailData.Sender?.Uid).Append('\n');
            foreach (var recipient in mailData.SendTo)
                text.Append(recipient.Uid).Append(';');
            text.Append('\n');

            using (var sha = SHA256.Create())
            {
                var bytes = Encoding.UTF8.GetBytes(text.ToString());
                sha.TransformBlock(bytes, 0, bytes.Length, null, 0);
                foreach (var file in mailData.AttachedFiles)
                {
                    var name = Encoding.UTF8.GetBytes(file.Name ?? string.Empty);
                    sha.TransformBlock(name, 0, name.Length, null, 0);
                    if (file.Data != null)
                        sha.TransformBlock(file.Data, 0, file.Data.Length, null, 0);
                }
                sha.TransformFinalBlock(new byte[0], 0, 0);
                return string.Concat(sha.Hash.Select(b => b.ToString("X2")));
            }
        }
    }
}
