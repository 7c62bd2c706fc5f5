using System;
using System.Collections.Generic;
using Allabex.MailService.Common.Enums;

namespace Allabex.MailService.Common
{
    /// <summary>
    /// A mail message: who sends it to whom, its text, files, related documents and signature.
    /// </summary>
    public class MailData
    {
        /// <summary>
        /// Id of the message; -1 for a new one.
        /// </summary>
        public int ID { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Subject of the message.
        /// </summary>
        public string Theme { get; set; }

        /// <summary>
        /// Body as stored (plain text, HTML or RTF).
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Body as shown (RTF turned into plain text).
        /// </summary>
        public string TextBody { get; set; }

        public MailState State { get; set; }

        public EmailType Type { get; set; }

        public MailUserInfoDto Sender { get; set; }

        public List<MailUserInfoDto> SendTo { get; set; } = new List<MailUserInfoDto>();

        public List<MailAttachedFileInfoDto> AttachedFiles { get; set; } = new List<MailAttachedFileInfoDto>();

        public List<MailRelatedDocumentInfoDto> RelatedDocuments { get; set; } = new List<MailRelatedDocumentInfoDto>();

        public SignMailInfo SignMailInfo { get; set; } = new SignMailInfo();
    }
}
