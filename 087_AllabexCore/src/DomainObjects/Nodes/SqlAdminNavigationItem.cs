using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// Navigation item of the database-server tree: a server, a folder, a database or a message
    /// server, with the database it stands for.
    /// </summary>
    [Serializable]
    public class SqlAdminNavigationItem : NavigationItem
    {
        public string NodeId { get; set; }

        public SqlAdminNodeType SqlAdminNodeType { get; set; }

        public string DbName { get; set; }

        public string DbVersion { get; set; }

        public string PlatformVersion { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsDisabled { get; set; }
    }
}
