/*
 * Serializable data for an outgoing SMEV 3 request to be saved, including its Smev3InfoType and an
 * optional LinkMo. Setting Link hands the same value to every attachment then in the list.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Сохраняемый исходящий запрос СМЭВ 3; Link - новая ссылка после сохранения </summary>
    [Serializable]
    public class Smev3SaveOutputRequest
    {
        /// <summary>
        /// Link is -1 until it is set.
        /// </summary>
        private int m_link = -1;

        /// <summary> Ссылка сообщения; её получают и вложения сообщения </summary>
        public int Link
        {
            get { return m_link; }
            set
            {
                m_link = value;
                // The setter runs on every assignment, so a later Link replaces the one given to
                // the attachments earlier. Attachments added afterwards keep their own Link, and a
                // null list is skipped.
                Attachments?.ForEach(attachment => attachment.Link = value);
            }
        }

        public Smev3InfoType InfoType { get; set; }

        public Smev3EnvType EnvType { get; set; }

        public Guid? ReferenceMessageId { get; set; }

        public string TransactionCode { get; set; }

        public string NodeId { get; set; }

        public DateTime? EOL { get; set; }

        public string MessagePrimaryContent { get; set; }

        public bool IsTestMessage { get; set; }

        public int? LinkMo { get; set; }

        public List<Smev3SaveAttachment> Attachments { get; set; } = new List<Smev3SaveAttachment>();
    }
}
