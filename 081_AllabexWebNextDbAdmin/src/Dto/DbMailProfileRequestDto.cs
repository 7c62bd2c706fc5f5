/*
 * Request that identifies a database mail profile by its name.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbMailProfileRequestDto
    {
        public string profileName { get; set; }
    }
}
