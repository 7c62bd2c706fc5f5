/*
 * Adds a database name to the object request, for loading an object's script.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbObjectsLoadScriptRequestDto : DbObjectDetailsDto
    {
        public string dbName { get; set; }
    }
}
