using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// An incoming response (or status) to store. Link gets the stored link; LinkOutRequest and
    /// LinkOutResponse get the outgoing request or response it answers, when one is found.
    /// </summary>
    [Serializable]
    public class Smev3SaveInputResponse
    {
        private int m_link = -1;

        /// <summary>
        /// Link of the message; setting it makes it the LinkUp of the attachments, so they are
        /// stored for this message.
        /// </summary>
        public int Link
        {
            get => m_link;
            set
            {
                m_link = value;
                Attachments?.ForEach(attachment => attachment.LinkUp = value);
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
