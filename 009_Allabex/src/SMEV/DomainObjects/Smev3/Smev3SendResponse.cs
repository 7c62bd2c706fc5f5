using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A stored outgoing response picked for sending, addressed to the ReplyTo of its request.
    /// </summary>
    [Serializable]
    public class Smev3SendResponse : Smev3Send
    {
        public string To { get; set; }

        public Smev3ResponseType ResponseType { get; set; }

        public string RejectCode { get; set; }

        public string RejectDescription { get; set; }

        public int? StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public Dictionary<string, string> StatusParameter { get; set; }
    }
}
