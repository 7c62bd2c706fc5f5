namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// Where the content of a file kept by the application is stored.
    /// </summary>
    public enum SvodFilesStorageType
    {
        /// <summary>In the data base.</summary>
        Meta,
        /// <summary>In a folder of the file system.</summary>
        FileSystem,
        /// <summary>In the file archive.</summary>
        FileArchiver
    }
}
