namespace Allabex.Svod.DomainModels.Dictionary._86N
{
    /// <summary>
    /// Where the XML files of the OGS dictionary are looked for: a local folder, else an FTP directory.
    /// </summary>
    public class OGSDictionaryImportSettings
    {
        public bool FromFolder { get; set; }

        /// <summary>The local folder.</summary>
        public string Folder { get; set; }

        /// <summary>The FTP directory (ftp://host/path/).</summary>
        public string FtpAddress { get; set; }

        public string FtpLogin { get; set; }

        public string FtpPassword { get; set; }
    }
}
