using Allabex.DbClient;

namespace Allabex.Core.Data.Client.MSSQL
{
    /// <summary>
    /// The platform's data access to SQL Server (the SqlClient path of <see cref="SqlServerDbAccess"/>).
    /// </summary>
    public class SqlAccess : SqlServerDbAccess
    {
    }
}
