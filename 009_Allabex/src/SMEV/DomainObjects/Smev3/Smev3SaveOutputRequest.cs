namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// An outgoing request to store. Link is -1 (or 0) for a new request and gets the stored link.
    /// </summary>
    [Serializable]
    public class Smev3SaveOutputRequest
    {
        /// <summary>
        /// Name of the command argument that carries the request.
        /// </summary>
        public const string DataSourceParameterName = "outputRequest";

        /// <summary>
        /// Name of the command argument that says whether to queue the request for sending.
        /// </summary>
        public const string SendParameterName = "send";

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

        public Smev3InfoType InfoType { get; set; }

        public Smev3EnvType EnvType { get; set; }

        public Guid? ReferenceMessageId { get; set; }

        public string TransactionCode { get; set; }

        public string NodeId { get; set; }

        public DateTime? EOL { get; set; }

        public string MessagePrimaryContent { get; set; }

        public bool IsTestMessage { get; set; }

        public int? LinkDataGroup { get; set; }

        public List<Smev3SaveAttachment> Attachments { get; set; } = new List<Smev3SaveAttachment>();
    }
}
