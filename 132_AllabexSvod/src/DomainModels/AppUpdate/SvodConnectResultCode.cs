namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The outcome of the connection to the update service.
    /// </summary>
    public enum SvodConnectResultCode
    {
        Success
    }
}
