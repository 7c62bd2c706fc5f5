namespace Allabex.Core.DomainModels.Documents
{
    /// <summary>
    /// Load modes of a document list (<c>DocumentListFilterData.Mode</c>).
    /// </summary>
    public static class DocumentListModes
    {
        /// <summary>
        /// Only the close codes and stamps of the records, for the list cache.
        /// </summary>
        public const string CACHE = "cache";

        /// <summary>
        /// The records named by the links of the identifier.
        /// </summary>
        public const string LIST = "list";
    }
}
