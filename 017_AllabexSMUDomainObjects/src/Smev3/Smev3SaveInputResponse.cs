/*
 * Serializable data for an incoming SMEV 3 response to be saved: rejection, status and Aps
 * details, status parameters as a dictionary, and attachments whose Link follows the response's
 * Link. LinkOutRequest and LinkOutResponse are nullable, so they can stay null until they are
 * assigned.
 */
using System;
using System.Collections.Generic;
using Allabex.SMU.WS.SMEV3.Wrapper;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary>
    /// Сохраняемый входящий ответ СМЭВ 3; после сохранения LinkOutRequest/LinkOutResponse - исходящий
    /// запрос и ответ, к которым он привязан.
    /// </summary>
    [Serializable]
    public class Smev3SaveInputResponse
    {
        /// <summary>
        /// Link is -1 until it is set; attachments created before that keep their own Link.
        /// </summary>
        private int m_link = -1;

        /// <summary> Ссылка сообщения; её получают и вложения сообщения </summary>
        public int Link
        {
            get { return m_link; }
            set
            {
                m_link = value;
                // Each set overwrites the Link of every attachment then in the list. For example,
                // Link = 42 gives all of them 42. Attachments added later are not touched, and a
                // null list is skipped.
                Attachments?.ForEach(attachment => attachment.Link = value);
            }
        }

        public Smev3EnvType EnvType { get; set; }

        public Smev3ResponseType ResponseType { get; set; }

        public Guid? MessageId { get; set; }

        public Guid? OriginalMessageId { get; set; }

        public string OriginalTransactionCode { get; set; }

        public Guid? ReferenceMessageId { get; set; }

        public string MessagePrimaryContent { get; set; }

        public string RejectionCode { get; set; }

        public string RejectionDescription { get; set; }

        public int? StatusCode { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>
        /// Smev3StatusParameters.Serialize turns this dictionary into XML text and returns null for
        /// a null or empty one, so an empty dictionary comes back from Deserialize as null, not as
        /// an empty one.
        /// </summary>
        public Dictionary<string, string> StatusParameter { get; set; }

        public Guid? ApsOriginalMessageId { get; set; }

        public string ApsStatusCategory { get; set; }

        public string ApsStatusDetails { get; set; }

        public string ApsFaultCode { get; set; }

        public string ApsFaultDescription { get; set; }

        public int? LinkOutRequest { get; set; }

        public int? LinkOutResponse { get; set; }

        public List<Smev3SaveAttachment> Attachments { get; set; } = new List<Smev3SaveAttachment>();
    }
}
