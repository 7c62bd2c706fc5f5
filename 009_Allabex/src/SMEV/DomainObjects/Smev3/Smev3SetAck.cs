namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Whether receipt of an incoming message was acknowledged to the exchange.
    /// </summary>
    [Serializable]
    public class Smev3SetAck
    {
        public int Link { get; set; }

        public bool Ack { get; set; }
    }
}
