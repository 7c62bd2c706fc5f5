namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Attachments (images) storage of the application as options: the upload service to use instead
    /// of the one the database names (empty: the database's own).
    /// </summary>
    public class ImagesConfig
    {
        public string AlternativeUploadService { get; set; }
    }
}
