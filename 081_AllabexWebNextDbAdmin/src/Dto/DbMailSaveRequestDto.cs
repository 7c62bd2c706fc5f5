/*
 * Request carrying a database mail profile outcome object to be saved.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.DbAdmin.DomainObjects;

    public class DbMailSaveRequestDto
    {
        public DbMailProfileOutcome profile { get; set; }
    }
}
