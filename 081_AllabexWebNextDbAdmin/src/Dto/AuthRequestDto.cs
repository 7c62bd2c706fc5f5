/*
 * Carries the server, database name, login, password and data-source type that a request uses to
 * reach a database.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.DbClient;

    public class AuthRequestDto
    {
        public string dbServer { get; set; }

        public string dbName { get; set; }

        public string dbLogin { get; set; }

        public string dbPassword { get; set; }

        public DataSourceTypes dbType { get; set; }
    }
}
