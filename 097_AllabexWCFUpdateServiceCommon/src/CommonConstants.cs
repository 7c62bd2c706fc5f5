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
    }
}
