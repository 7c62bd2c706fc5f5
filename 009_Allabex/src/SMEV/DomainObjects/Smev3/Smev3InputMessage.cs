using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A stored incoming request or response picked for processing. For a response, the outgoing
    /// request or response it answers and their info type codes, when the database gives them.
    /// </summary>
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

        public string StatusParameter { get; set; }

        public Guid? ApsOriginalMessageID { get; set; }

        public string ApsStatusCategory { get; set; }

        public string ApsStatusDetails { get; set; }

        public string ApsFaultCode { get; set; }

        public string ApsFaultDescription { get; set; }

        public int? LinkOutRequest { get; set; }

        public string OutRequestInfoTypeCode { get; set; }

        public int? LinkOutResponse { get; set; }

        public string OutResponseInfoTypeCode { get; set; }

        /// <summary>
        /// Whether the database returned the link_out_request and link_out_response columns.
        /// </summary>
        public bool HasLinkOutColumns { get; set; }
    }
}
