namespace Allabex.Core.DomainObjects.EOD
{
    /// <summary>
    /// Direction of an exchange protocol.
    /// </summary>
    public enum EodProtocolDirection
    {
        Export = 1,
        Import = 2
    }
}
