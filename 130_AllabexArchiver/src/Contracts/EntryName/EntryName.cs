namespace Allabex.Archiver.Contracts.EntryName
{
    /// <summary>
    /// How a packed file is named inside the archive.
    /// </summary>
    public enum EntryName
    {
        /// <summary>The file's own name, without folders.</summary>
        FileName,
        /// <summary>The file's full path, without the drive or root.</summary>
        FullPath
    }
}
