/*
 * Request on a tree node with the config for creating a primary document server.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.WebNext.DbAdmin.Models;

    public class DbPrimaryConfigRequestDto : DbListNodeBranchDataRequestDto
    {
        public CreatePrimaryDocumentServerConfig createConfig { get; set; }
    }
}
