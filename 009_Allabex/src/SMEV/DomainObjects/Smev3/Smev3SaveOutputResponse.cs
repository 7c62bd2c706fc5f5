using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// An outgoing response to an incoming request (LinkInRequest): with content, a rejection or a
    /// status. Link is -1 for a new response and gets the stored link.
    /// </summary>
    [Serializable]
    public class Smev3SaveOutputResponse
    {
        /// <summary>
        /// Name of the command argument that carries the response.
        /// </summary>
        public const string DataSourceParameterName = "outputResponse";

        /// <summary>
        /// Name of the command argument that says whether to queue the response for sending.
        /// </summary>
        public const string SendParameterName = "send";

        public Smev3SaveOutputResponse()
        {
        }

        /// <summary>
        /// A response with content.
        /// </summary>
        public Smev3SaveOutputResponse(int link, int linkInRequest, string messagePrimaryContent)
        {
            Link = link;
            LinkInRequest = linkInRequest;
            ResponseType = Smev3ResponseType.Response;
            MessagePrimaryContent = messagePrimaryContent;
        }

        /// <summary>
        /// A rejection.
        /// </summary>
        public Smev3SaveOutputResponse(int link, int linkInRequest, string rejectCode, string rejectDescription)
        {
            Link = link;
            LinkInRequest = linkInRequest;
            ResponseType = Smev3ResponseType.Reject;
            RejectCode = rejectCode;
            RejectDescription = rejectDescription;
        }

        /// <summary>
        /// A status.
        /// </summary>
        public Smev3SaveOutputResponse(int link, int linkInRequest, string statusCode, string statusDescription, string statusParameter)
        {
            Link = link;
            LinkInRequest = linkInRequest;
            ResponseType = Smev3ResponseType.Status;
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            StatusParameter = statusParameter;
        }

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

        public int LinkInRequest { get; set; }

        public Smev3ResponseType ResponseType { get; set; }

        public string MessagePrimaryContent { get; set; }

        public string RejectCode { get; set; }

        public string RejectDescription { get; set; }

        public string StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public string StatusParameter { get; set; }

        public List<Smev3SaveAttachment> Attachments { get; set; } = new List<Smev3SaveAttachment>();
    }
}
