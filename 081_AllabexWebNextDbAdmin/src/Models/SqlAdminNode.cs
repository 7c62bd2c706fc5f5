/*
 * Holds one tree node as built by TreeSqlAdmin. children is set only for nodes with direct
 * children and stays null otherwise, and text defaults to empty.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.WebNext.DbAdmin.Models{
    public class SqlAdminNode
    {
        public string id;
        public bool leaf;
        public string iconCls;
        public bool expandable;
        public bool expanded;
        public bool? @checked;
        public bool isCurrentDb;
        public bool isDisabledDb;
        public bool isLoadableBranch;
        public SqlAdminNodeMenuItem[] Menu;
        public SqlAdminNavigationItem INode;
        public string text = string.Empty;
        public List<SqlAdminNode> children;
    }
}
