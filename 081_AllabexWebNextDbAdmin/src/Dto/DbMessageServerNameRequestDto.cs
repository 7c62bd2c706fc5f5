/*
 * Request on a tree node naming a message server and listing integer database ids.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Collections.Generic;

    public class DbMessageServerNameRequestDto : DbListNodeBranchDataRequestDto
    {
        public string messageServerName { get; set; }

        public List<int> dbIds { get; set; }
    }
}
