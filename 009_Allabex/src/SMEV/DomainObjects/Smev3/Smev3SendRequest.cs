namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A stored outgoing request picked for sending.
    /// </summary>
    [Serializable]
    public class Smev3SendRequest : Smev3Send
    {
        public Guid? ReferenceMessageId { get; set; }

        public string TransactionCode { get; set; }

        public string NodeId { get; set; }

        public DateTime? EOL { get; set; }

        public bool IsTestMessage { get; set; }
    }
}
