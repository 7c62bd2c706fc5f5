/*
 * Tree nodes of one branch, returned together with the inherited database session key.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.WebNext.DbAdmin.Models;
    using System.Collections.Generic;

    public class DbListBranchDto : DbListNodeRefreshKeyDto
    {
        public List<SqlAdminNode> data;
    }
}
