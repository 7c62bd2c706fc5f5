namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// Kind of a node of the database-server tree of the SQL administrator.
    /// </summary>
    public enum SqlAdminNodeType
    {
        None,
        ServerNode,
        Folder,
        SqlServerDb,
        SqlServerBranchMessageServer,
        SqlServerMessageServer
    }
}
