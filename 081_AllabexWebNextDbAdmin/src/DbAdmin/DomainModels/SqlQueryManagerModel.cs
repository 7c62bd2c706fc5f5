using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbAdmin.DomainObjects;
using Allabex.DbClient;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// The query tool's work on a database server: the tables of the dbo schema with their column
    /// names, and running the user's query. The connection starts as the model's data source and
    /// changes with ChangeConnectionAsync and ChangeDatabase.
    /// </summary>
    public class SqlQueryManagerModel : BaseModel
    {
        private const string SqlServerSchemaQuery = @"select t.name, stuff((select ',' + c.name
    from sys.columns c
    where c.object_id = t.object_id order by c.column_id for xml path('')), 1, 1, '') as columns
from sys.tables t
where schema_name(t.schema_id) = 'dbo'
order by t.name";

        private const string PostgreSqlSchemaQuery = @"select c.relname, string_agg(a.attname, ',' order by a.attnum) as columns
from pg_class c
    join pg_namespace n on n.oid = c.relnamespace
    join pg_attribute a on a.attrelid = c.oid and a.attnum > 0 and not a.attisdropped
where n.nspname = 'dbo' and c.relkind in ('r', 'p')
group by c.relname
order by c.relname";

        private const string SqlServerAllowedQuery = "select is_srvrolemember('sysadmin')";

        private const string PostgreSqlAllowedQuery = "select rolsuper from pg_roles where rolname = current_user";

        private readonly DbAccessProvider m_dbAccessProvider;
        private ConnectionSettings m_connection;

        public SqlQueryManagerModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        private ConnectionSettings Connection => m_connection ??= DataSource.ConnectionSettings;

        private DbAccess DbAccess => m_dbAccessProvider.ResolveDbAccess(Connection.DataSourceType);

        /// <summary>
        /// Works on the given connection from now on; when check is set, a connection is opened to
        /// see that the server takes it.
        /// </summary>
        public async Task ChangeConnectionAsync(ConnectionSettings connection, bool check, CancellationToken cancellationToken = default)
        {
            m_connection = connection;
            if (check)
            {
                using var dbConnection = await DbAccess.GetOpenConnectionAsync(connection, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Works on the given database of the same server from now on (an empty name keeps the
        /// current one).
        /// </summary>
        public void ChangeDatabase(string dbName)
        {
            if (string.IsNullOrEmpty(dbName))
                return;
            var connection = (ConnectionSettings)Connection.Clone();
            connection.DataBase = dbName;
            m_connection = connection;
        }

        /// <summary>
        /// Whether the connection's login administers the server (sysadmin, or a PostgreSQL superuser).
        /// </summary>
        public async Task<bool> IsAllowedAsync()
        {
            var query = Connection.DataSourceType == DataSourceTypes.PostgreSql ? PostgreSqlAllowedQuery : SqlServerAllowedQuery;
            var result = await DbAccess.ExecuteScalarAsync(Connection, null, null, CommandType.Text, query).ConfigureAwait(false);
            return result != null && result != DBNull.Value && Convert.ToBoolean(result);
        }

        /// <summary>
        /// One row per table of the dbo schema: its name and its column names in column order,
        /// separated by commas.
        /// </summary>
        public async Task<DataSet> GetDboTablesSchema(CancellationToken cancellationToken)
        {
            var query = Connection.DataSourceType == DataSourceTypes.PostgreSql ? PostgreSqlSchemaQuery : SqlServerSchemaQuery;
            return await DbAccess.ExecuteDataSetAsync(Connection, null, CommandType.Text, query, 1, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the query; a server error does not leave here but comes back as a failed result
        /// with the error's text among the messages.
        /// </summary>
        public async Task<SqlQueryExecuteResult> SqlQueryExecuteAsync(string sqlQuery, CancellationToken cancellationToken)
        {
            var result = new SqlQueryExecuteResult();
            var watch = Stopwatch.StartNew();
            try
            {
                result.DataSet = await DbAccess.ExecuteDataSetAsync(Connection, null, CommandType.Text, sqlQuery, 0, cancellationToken).ConfigureAwait(false);
                var rows = result.DataSet.Tables.Cast<DataTable>().Sum(table => table.Rows.Count);
                result.ConsoleOutput.Add(Tuple.Create("Выполнено", $"Строк: {rows}"));
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                result.ErrorExecute = true;
                result.ConsoleOutput.Add(Tuple.Create("Ошибка", ex.Message));
            }
            result.ExecutionTime = watch.Elapsed;
            return result;
        }
    }
}
