/*
 * A serializable record of an incoming SMEV 3 message, where Type tells a request from a response.
 * Every field except Link, Type and MessagePrimaryContent is nullable or a string, so a message
 * can carry none of the rejection, status or Aps details.
 */
using System;
using Allabex.SMU.WS.SMEV3.Wrapper;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Входящее сообщение СМЭВ 3 (запрос или ответ), ожидающее обработки </summary>
    [Serializable]
    public class Smev3InputMessage
    {
        public int Link { get; set; }

        public Smev3InputMessageType Type { get; set; }

        public string MessagePrimaryContent { get; set; }

        public Guid? OriginalMessageID { get; set; }

        public Smev3ResponseType? ResponseType { get; set; }

        public string RejectionCode { get; set; }

        public string RejectionDescription { get; set; }

        public int? StatusCode { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>
        /// This is plain text here, while Smev3SaveInputResponse keeps a dictionary;
        /// Smev3StatusParameters.Deserialize can read such a dictionary back from its XML text.
        /// </summary>
        public string StatusParameter { get; set; }

        public Guid? ApsOriginalMessageID { get; set; }

        public string ApsStatusCategory { get; set; }

        public string ApsStatusDetails { get; set; }

        public string ApsFaultCode { get; set; }

        public string ApsFaultDescription { get; set; }
    }
}
