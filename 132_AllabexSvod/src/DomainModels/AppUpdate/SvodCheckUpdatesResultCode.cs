namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The outcome of the check for new updates.
    /// </summary>
    public enum SvodCheckUpdatesResultCode
    {
        Error
    }
}
