namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Where the SMEV 3 service and its file storages are, for one mode.
    /// </summary>
    [Serializable]
    public class Smev3ConnectionSettings
    {
        public string ServiceUri { get; set; }

        /// <summary>
        /// Kind of file storage in use (case value of the setting).
        /// </summary>
        public int FileStorageType { get; set; }

        public Smev3FSConnectionSettings Ftp { get; set; }

        public Smev3FSConnectionSettings S3 { get; set; }
    }
}
