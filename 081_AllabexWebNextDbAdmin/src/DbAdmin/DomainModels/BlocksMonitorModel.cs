/*
 * Lists the lock waits on the server of the model's data source: sessions that wait on another
 * session, and sessions that others wait on. The data source type picks one query: SQL Server's
 * dynamic management views, or PostgreSQL's pg_stat_activity. The DataSet is both returned and
 * kept as the model's Outcome.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbClient;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// Sessions of the model's database server that are blocked by a lock or hold one another
    /// session waits on, each with the sessions blocking it.
    /// </summary>
    public class BlocksMonitorModel : BaseModel
    {
        /// <summary>
        /// A request row is listed when it waits on a blocker (blocking_session_id is not 0), or
        /// when its session is itself the blocker of some request. The outer apply keeps rows whose
        /// SQL text can no longer be found.
        /// </summary>
        private const string SqlServerQuery = @"select r.session_id, r.blocking_session_id, s.login_name, s.host_name, db_name(r.database_id) as database_name,
    r.wait_type, r.wait_time, r.status, t.text as sql_text
from sys.dm_exec_requests r
    join sys.dm_exec_sessions s on s.session_id = r.session_id
    outer apply sys.dm_exec_sql_text(r.sql_handle) t
where r.blocking_session_id <> 0
    or r.session_id in (select blocking_session_id from sys.dm_exec_requests where blocking_session_id <> 0)";

        /// <summary>
        /// pg_blocking_pids gives the pids a session waits on, joined here by commas, so
        /// blocking_session_id is text and may hold several ids. This query has no wait_time
        /// column.
        /// </summary>
        private const string PostgreSqlQuery = @"select a.pid as session_id, array_to_string(pg_blocking_pids(a.pid), ',') as blocking_session_id,
    a.usename as login_name, a.client_addr::text as host_name, a.datname as database_name,
    a.wait_event_type as wait_type, a.state as status, a.query as sql_text
from pg_stat_activity a
where cardinality(pg_blocking_pids(a.pid)) > 0
    or a.pid in (select unnest(pg_blocking_pids(b.pid)) from pg_stat_activity b)
order by a.pid";

        private readonly DbAccessProvider m_dbAccessProvider;

        public BlocksMonitorModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        public async Task<RelationalOutcome> GetDataAsync(CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            // Every type other than PostgreSql gets the SQL Server query.
            var query = DataSource.DataSourceType == DataSourceTypes.PostgreSql ? PostgreSqlQuery : SqlServerQuery;
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.Text, query, 0, cancellationToken)
                .ConfigureAwait(false);
            var outcome = new RelationalOutcome { Data = data };
            // Outcome is set before returning, so the model's state and the caller hold the same
            // result.
            Outcome = outcome;
            return outcome;
        }
    }
}
