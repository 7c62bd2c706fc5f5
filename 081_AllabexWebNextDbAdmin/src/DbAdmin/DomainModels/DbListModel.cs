/*
 * Lists the databases of the model's server and builds a navigation tree from them. GetDataAsync
 * picks the data access and the catalog query by the data source's type. It reads the names
 * through a copy of the connection that points at the server's master database. Under a single
 * server node it then adds, for each name, a folder holding one database node. The server node,
 * not the tree's root, is stored in Outcome and returned.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.DbAdmin.DomainObjects;
using Allabex.DbClient;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// The tree of the model's database server: the server node and a folder node for each database
    /// that is online and open to connections, holding the database's node.
    /// </summary>
    public partial class DbListModel : BaseModel
    {
        /// <summary>
        /// state = 0 is ONLINE in sys.databases, and the names come back sorted, so the tree's
        /// folders are in name order.
        /// </summary>
        private const string SqlServerQuery = "select name from sys.databases where state = 0 order by name";

        /// <summary>
        /// Template databases and databases that refuse connections are left out, which matches the
        /// online-only list of the SQL Server query.
        /// </summary>
        private const string PostgreSqlQuery = "select datname from pg_database where not datistemplate and datallowconn order by datname";

        private readonly DbAccessProvider m_dbAccessProvider;

        public DbListModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The application's main data source of the session.
        /// </summary>
        public DataSource MainDataSource { get; set; }

        /// <summary>
        /// Hides the base class's Outcome with the tree outcome type; GetDataAsync sets it.
        /// </summary>
        public new DbTreeOutcome Outcome { get; set; }

        public async Task<DbTreeOutcome> GetDataAsync(IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var query = DataSource.DataSourceType == DataSourceTypes.PostgreSql ? PostgreSqlQuery : SqlServerQuery;
            // The clone keeps the data source's own settings unchanged when the database is
            // switched to the master database below.
            var connection = (ConnectionSettings)DataSource.ConnectionSettings.Clone();
            connection.DataBase = dbAccess.GetMasterDatabase();
            var databases = await dbAccess.ExecuteDataTableAsync(connection, null, CommandType.Text, query, cancellationToken).ConfigureAwait(false);

            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var server = tree.AddChild(new SqlAdminNavigationItem { Name = connection.Server, SqlAdminNodeType = SqlAdminNodeType.ServerNode });
            foreach (DataRow row in databases.Rows)
            {
                var name = Convert.ToString(row[0]);
                var folder = server.AddChild(new SqlAdminNavigationItem { Name = name, DbName = name, SqlAdminNodeType = SqlAdminNodeType.Folder });
                folder.AddChild(new SqlAdminNavigationItem { Name = name, NodeId = name, DbName = name, SqlAdminNodeType = SqlAdminNodeType.SqlServerDb });
            }

            // With no rows the outcome is a lone server node with no children.
            Outcome = new DbTreeOutcome { Tree = server };
            return Outcome;
        }
    }
}
