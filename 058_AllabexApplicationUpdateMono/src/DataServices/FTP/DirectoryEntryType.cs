namespace Allabex.ApplicationUpdate.Mono.DataServices.FTP
{
    /// <summary>
    /// Тип объекта в каталоге FTP
    /// </summary>
    public enum DirectoryEntryType
    {
        /// <summary>
        /// Файл
        /// </summary>
        File,

        /// <summary>
        /// Папка
        /// </summary>
        Directory
    };
}
