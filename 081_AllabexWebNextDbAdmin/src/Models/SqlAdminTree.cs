/*
 * Wraps a list of tree nodes; the constructor rejects null, so nodes always starts non-null.
 */
using System.Collections.Generic;
using System;

namespace Allabex.WebNext.DbAdmin.Models{
    public class SqlAdminTree
    {
        public List<SqlAdminNode> nodes;
    
        public SqlAdminTree(List<SqlAdminNode> paramNodes)
        {
            nodes = paramNodes ?? throw new ArgumentNullException("paramNodes");
        }
    }
}
