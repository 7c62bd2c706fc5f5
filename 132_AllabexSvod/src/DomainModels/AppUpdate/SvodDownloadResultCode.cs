namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The outcome of the download of the updates.
    /// </summary>
    public enum SvodDownloadResultCode
    {
        DownloadCompleted
    }
}
