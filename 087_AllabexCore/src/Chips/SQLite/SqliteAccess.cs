using Allabex.DbClient;

namespace Allabex.Core.Chips.SQLite
{
    /// <summary>
    /// The platform's data access to SQLite files (the path of <see cref="SqliteDbAccess"/>).
    /// </summary>
    public class SqliteAccess : SqliteDbAccess
    {
    }
}
