/*
 * Opens a new connection from the configured connection string, runs one query for the server's
 * name, product version and login name, and turns its single row into a ProjectClass. The
 * arguments are not read, and the connection and reader are disposed before the method returns.
 */
using System.Data.SqlClient;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.SqlAdministrator.Configuration;

namespace Allabex.SqlAdministrator.DomainObjects.DataHelpers
{
    /// <summary>
    /// Reads what the administrator is connected to: the server and its version, and the login.
    /// </summary>
    public class ProjectClassHelper
    {
        public ProjectClass GetProjectClass(CommandArguments arguments)
        {
            using (var connection = new SqlConnection(SQLAdminSettings.ConnectionString))
            using (var command = new SqlCommand("select @@servername, cast(serverproperty('ProductVersion') as nvarchar(128)), suser_sname()", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    // The query has no FROM clause, so it yields exactly one row. @@servername can
                    // be NULL when the server has no registered name; the DataSource of the
                    // connection is shown instead.
                    reader.Read();
                    return new ProjectClass
                    {
                        Name = reader.IsDBNull(0) ? connection.DataSource : reader.GetString(0),
                        DbVersion = reader.GetString(1),
                        UserName = reader.GetString(2)
                    };
                }
            }
        }
    }
}
