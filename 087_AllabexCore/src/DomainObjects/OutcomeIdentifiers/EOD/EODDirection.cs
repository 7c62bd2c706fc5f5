namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD
{
    /// <summary>
    /// Direction of documents in the exchange.
    /// </summary>
    public enum EODDirection
    {
        Outgoing = 1,
        Incoming = 2
    }
}
