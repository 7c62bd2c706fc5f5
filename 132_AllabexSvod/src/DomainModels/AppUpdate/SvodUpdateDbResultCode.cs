namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The outcome of the installation of the update scripts into the database.
    /// </summary>
    public enum SvodUpdateDbResultCode
    {
        Completed
    }
}
