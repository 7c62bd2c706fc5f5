namespace Allabex.WCF.UpdateService.Common
{
    public static class CommonConstants
    {
        /// <summary>
        /// The file of a version folder that holds the history of changes.
        /// </summary>
        public const string HistoryFileName = "history.txt";

        /// <summary>
        /// The size of the blocks files are read and written in.
        /// </summary>
        public const int DownloadBufferSize = 64 * 1024;

        /// <summary>
        /// How many times smaller a zipped file is taken to be, to estimate zipped transfer sizes.
        /// </summary>
        public const double CompressionRatio = 2.5;

        /// <summary>
        /// The name (without extension) of an application's icon file in its folder.
        /// </summary>
        public const string AppFaviconFileName = "favicon";

        /// <summary>
        /// The subfolder of a ClickOnce application's folder that holds its versions.
        /// </summary>
        public const string ClickOnceApplicationUpdatesDir = "Application Files";

        /// <summary>
        /// The default folders of the update service, under its base folder.
        /// </summary>
        public const string DefaultUpdatesDirName = "Updates";
        public const string DefaultCacheDirName = "Cache";
    }
}
