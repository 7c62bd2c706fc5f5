namespace Allabex.Core.Web
{
    /// <summary>
    /// Request body of a file download: the name of the file asked for.
    /// </summary>
    public class DownloadFileParams
    {
        public string fileName;
    }
}
