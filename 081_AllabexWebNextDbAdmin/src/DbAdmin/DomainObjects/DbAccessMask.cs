namespace Allabex.DbAdmin.DomainObjects
{
    /// <summary>
    /// The user's access to the databases of the server tree.
    /// </summary>
    public enum DbAccessMask
    {
        None = 0,
        Read = 1,
        Full = 2
    }
}
