/*
 * Request on a tree node with a login and a password to set.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class SetKsIdAuthRequestDto : DbListNodeBranchDataRequestDto
    {
        public string login { get; set; }

        public string password { get; set; }
    }
}
