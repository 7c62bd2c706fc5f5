namespace Allabex.Archiver.Contracts
{
    /// <summary>
    /// Naming rule for the entries of a batch of packed files.
    /// </summary>
    public class BatchEntryName
    {
        public BatchEntryName(EntryName.EntryName mode)
        {
            Mode = mode;
        }

        public EntryName.EntryName Mode { get; }

        /// <summary>
        /// The entry name of <paramref name="filePath"/> under this rule.
        /// </summary>
        public string GetEntryName(string filePath)
        {
            if (Mode == EntryName.EntryName.FullPath)
            {
                var fullPath = Path.GetFullPath(filePath);
                return fullPath.Substring(Path.GetPathRoot(fullPath).Length).Replace('\\', '/');
            }
            return Path.GetFileName(filePath);
        }

        public static explicit operator BatchEntryName(EntryName.EntryName mode) => new BatchEntryName(mode);
    }
}
