/*
 * Base request carrying the tree node an operation applies to; several request types here derive
 * from it.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.WebNext.DbAdmin.Models;

    public class DbListNodeBranchDataRequestDto
    {
        public SqlAdminParam node { get; set; }
    }
}
