/*
 * Request on a tree node carrying a master session key and a database session key.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbListMasterKeyRequestDto : DbListNodeBranchDataRequestDto
    {
        public string masterSessionKey { get; set; }

        public string dbSessionKey { get; set; }
    }
}
