namespace Allabex.Core.DomainObjects.SqlAdmin.Enumerators
{
    /// <summary>
    /// What the folder list is opened to choose.
    /// </summary>
    public enum DbServerFolderViewMode
    {
        /// <summary>A file.</summary>
        SelectFile
    }
}
