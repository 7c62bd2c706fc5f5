/*
 * Request wrapping one database object; the load-script request extends it.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.DbAdmin.DomainObjects;

    public class DbObjectDetailsDto
    {
        public DbObject dbObject { get; set; }
    }
}
