using System;
using Allabex.MailService.Common.Enums;

namespace Allabex.MailService.Common
{
    /// <summary>
    /// The electronic signature of a mail message and its check.
    /// </summary>
    public class SignMailInfo
    {
        public MailSignStatus SignStatus { get; set; }

        /// <summary>
        /// What the check of the signature found, as text.
        /// </summary>
        public string SignStatusText { get; set; }

        /// <summary>
        /// Hash of the message the signature is made over (<see cref="Utils.MailDataUtils.GetHash"/>).
        /// </summary>
        public string Hash { get; set; }

        public string Signature { get; set; }

        /// <summary>
        /// Owner of the certificate.
        /// </summary>
        public string Signer { get; set; }

        /// <summary>
        /// Serial number of the certificate.
        /// </summary>
        public string SignSerial { get; set; }

        /// <summary>
        /// Validity period of the certificate, as text.
        /// </summary>
        public string SignPeriod { get; set; }

        public DateTime SignDate { get; set; }
    }
}
