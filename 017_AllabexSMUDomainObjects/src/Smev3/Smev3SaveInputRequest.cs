/*
 * Serializable data for an incoming SMEV 3 request to be saved, with its attachments. Setting Link
 * copies the value onto every attachment already in the list, so they point at the same message.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Сохраняемый входящий запрос СМЭВ 3 </summary>
    [Serializable]
    public class Smev3SaveInputRequest
    {
        /// <summary>
        /// Link is -1 until it is set, and until then the attachments keep the Link they were built
        /// with.
        /// </summary>
        private int m_link = -1;

        /// <summary> Ссылка сообщения; её получают и вложения сообщения </summary>
        public int Link
        {
            get { return m_link; }
            set
            {
                m_link = value;
                // Only attachments already in the list are updated, so set Link after the list is
                // complete. The null check covers a list replaced with null through the public
                // setter.
                Attachments?.ForEach(attachment => attachment.Link = value);
            }
        }

        public Smev3EnvType EnvType { get; set; }

        public Guid? MessageId { get; set; }

        public Guid? ReferenceMessageId { get; set; }

        public string TransactionCode { get; set; }

        public string NodeId { get; set; }

        public DateTime? EOL { get; set; }

        public string MessagePrimaryContent { get; set; }

        public bool IsTestMessage { get; set; }

        public string ReplyTo { get; set; }

        public List<Smev3SaveAttachment> Attachments { get; set; } = new List<Smev3SaveAttachment>();
    }
}
