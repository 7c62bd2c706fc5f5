using Allabex.DbClient;

namespace Allabex.SetupSrv.DbUpdate.Lib.DbAccess
{
    /// <summary>
    /// Command set of Microsoft SQL Server. Connections and the pass-through queries come from the
    /// SQL Server access layer of DbAccessProvider; the server-specific operations keep the base
    /// behaviour.
    /// </summary>
    public class SqlCommands : BaseCommands
    {
        public SqlCommands(DbAccessProvider dbAccessProvider) : base(dbAccessProvider, DataSourceTypes.SqlServer)
        {
        }
    }
}
