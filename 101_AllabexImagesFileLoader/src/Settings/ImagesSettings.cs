namespace Allabex.Images.FileLoader.Settings
{
    /// <summary>
    /// Settings of the attachments storage and of the files it takes.
    /// </summary>
    public class ImagesSettings
    {
        public string StorageAddress { get; set; }

        /// <summary>
        /// Folder of the user's files on the storage.
        /// </summary>
        public string UserPrefix { get; set; }

        /// <summary>
        /// Local cache folder of downloaded files; TempPath is used when it is empty.
        /// </summary>
        public string PrimaryImagesDirectoryPath { get; set; }

        public string TempPath { get; set; }

        /// <summary>
        /// Largest file in bytes; 0 or less means no limit.
        /// </summary>
        public long FileMaxSize { get; set; }

        /// <summary>
        /// Allowed file extensions separated by ';' or ',', each optionally with its own limit in
        /// megabytes: "pdf:10;jpg;png:5". Empty allows every extension.
        /// </summary>
        public string FileExtensions { get; set; }

        public int FileColorMode { get; set; }

        public int FileMaxDpi { get; set; }

        public int FileMaxQuality { get; set; }

        public bool CheckRemoteCertificateHost { get; set; }

        public bool CheckRemoteCertificateAuthenticity { get; set; }

        public string WsAuthLogin { get; set; }

        public string WsAuthPassw { get; set; }
    }
}
