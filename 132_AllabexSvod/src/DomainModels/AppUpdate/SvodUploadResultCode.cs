namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The outcome of the upload of the client into the database.
    /// </summary>
    public enum SvodUploadResultCode
    {
        UploadCompleted
    }
}
