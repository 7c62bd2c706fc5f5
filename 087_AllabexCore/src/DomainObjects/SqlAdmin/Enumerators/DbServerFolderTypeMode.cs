namespace Allabex.Core.DomainObjects.SqlAdmin.Enumerators
{
    /// <summary>
    /// Whose folders the folder list starts from.
    /// </summary>
    public enum DbServerFolderTypeMode
    {
        /// <summary>The database server's folders.</summary>
        Server
    }
}
