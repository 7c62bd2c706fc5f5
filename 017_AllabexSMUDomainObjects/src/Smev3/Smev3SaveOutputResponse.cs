/*
 * Serializable data for an outgoing SMEV 3 response to be saved, tied to the incoming request
 * LinkInRequest. Setting Link copies the value onto the attachments already in the list.
 */
using System;
using System.Collections.Generic;
using Allabex.SMU.WS.SMEV3.Wrapper;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Сохраняемый исходящий ответ СМЭВ 3 на входящий запрос LinkInRequest </summary>
    [Serializable]
    public class Smev3SaveOutputResponse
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
                // Only attachments present at this moment get the value; a null list is skipped.
                Attachments?.ForEach(attachment => attachment.Link = value);
            }
        }

        public int LinkInRequest { get; set; }

        public Smev3ResponseType ResponseType { get; set; }

        public string MessagePrimaryContent { get; set; }

        public string RejectCode { get; set; }

        public string RejectDescription { get; set; }

        /// <summary>
        /// StatusCode is text here, while Smev3SendResponse and Smev3SaveInputResponse hold an
        /// int?. StatusParameter is one string rather than a dictionary.
        /// </summary>
        public string StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public string StatusParameter { get; set; }

        public List<Smev3SaveAttachment> Attachments { get; set; } = new List<Smev3SaveAttachment>();
    }
}
