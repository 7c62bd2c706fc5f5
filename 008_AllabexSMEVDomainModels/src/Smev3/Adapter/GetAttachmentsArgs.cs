
namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Аргументы запроса ресурса
    /// </summary>
    public class GetAttachmentsArgs : Smev3AdapterBaseArgs
    {
        /// <summary>
        /// Identifies the message whose attachments are requested. It is a plain int, so an unset
        /// value stays zero rather than null. GetAttachmentsResult returns an archive path and an
        /// unpacked-file path separately.
        /// </summary>
        public int Link { get; set; }

        /// <summary>
        /// Получить архивом
        /// </summary>
        public bool GetArchive { get; set; }
    }

    /// <summary>
    /// Результат запроса ресурса
    /// </summary>
    public class GetAttachmentsResult
    {
        /// <summary>
        /// Тип результата
        /// </summary>
        public GetAttachmentsResultType ResultType { get; set; }

        /// <summary>
        /// Путь к распакованному файлу
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Путь к архиву
        /// </summary>
        public string ArchiveFile { get; set; }
    }
}
