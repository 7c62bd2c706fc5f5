/*
 * Holds a database session key; the branch response type extends it.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbListNodeRefreshKeyDto
    {
        public string dbSessionKey;
    }
}
