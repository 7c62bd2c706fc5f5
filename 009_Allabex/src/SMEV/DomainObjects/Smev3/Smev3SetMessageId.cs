namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A new message id for a stored outgoing message.
    /// </summary>
    [Serializable]
    public class Smev3SetMessageId
    {
        public int Link { get; set; }

        public Guid MessageId { get; set; }
    }
}
