/*
 * Initial load result: the admin tree, a key, and the server, user and data-source type as
 * strings.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.WebNext.DbAdmin.Models;
    using System.Collections.Generic;

    public class SqlAdminLoadDto
    {
        public List<SqlAdminNode> tree;

        public string key;

        public string server;

        public string user;
        
        public string dataSourceType;
    }
}
