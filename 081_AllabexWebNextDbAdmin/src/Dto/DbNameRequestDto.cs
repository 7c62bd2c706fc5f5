/*
 * Request carrying a database name and a new name for it.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbNameRequestDto
    {
        public string dbName { get; set; }

        public string newDbName { get; set; }
    }
}
