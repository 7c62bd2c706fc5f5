namespace Allabex.ApplicationUpdate.Mono
{
    /// <summary>
    /// Режим скачивания
    /// </summary>
    public enum DownloadMode
    {
        /// <summary>
        /// Потоковый
        /// </summary>
        Streamed,

        /// <summary>
        /// Буферизированный
        /// </summary>
        Buffered
    }
}
