/*
 * Backs a SQL query tool: it lists databases, reads dbo table schemas, runs queries and switches
 * the server connection through one query manager model resolved at construction. That model keeps
 * the database chosen by the last ChangeDatabase call, so schema reads and query runs each select
 * their database first. Query runs and connection changes call the model's IsAllowedAsync and
 * throw SoftException with the no-access message when it returns false.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Exceptions;
using Allabex.DbAdmin.DomainModels;
using Allabex.DbClient;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.DbAdmin.Models
{
    public class SqlQueryManagerInnerModel : SqlAdminInnerModel
    {
        private readonly ModelProvider<DbListModel> m_modelProviderDbList;
        private readonly DbAccessProvider m_dbAccessProvider;
        private readonly SqlQueryManagerModel m_sqlQueryManagerModel;

        public SqlQueryManagerInnerModel(ModelProvider<SqlQueryManagerModel> modelProviderSqlQueryManager,
                                         ModelProvider<DbListModel> modelProviderDbList,
                                         DbAccessProvider dbAccessProvider,
                                         IUserSessionAccessor userSessionAccessor, SqlAdminDataSourceStorage sqlAdminDataSourceStorage) : base(userSessionAccessor, sqlAdminDataSourceStorage)
        {
            m_modelProviderDbList = modelProviderDbList;
            m_dbAccessProvider = dbAccessProvider;
            m_sqlQueryManagerModel = modelProviderSqlQueryManager.ResolveModel(UserSession.DataSource);
        }

        /// <summary>
        /// Returns the DbName of each Folder navigation item whose DbName is not null. A null
        /// anywhere along outcome, Tree, AllChildren or Values yields null instead of an empty
        /// list.
        /// </summary>
        public async Task<List<string>> GetDbList()
        {
            var dbListModel = m_modelProviderDbList.ResolveModel(UserSession.DataSource);
            dbListModel.MainDataSource = UserSession.DataSource;
            var outcome = await dbListModel.GetDataAsync();
            return outcome?.Tree?.AllChildren?.Values?
                            .Where(v => v is SqlAdminNavigationItem { SqlAdminNodeType: SqlAdminNodeType.Folder, DbName: { } })
                            .Select(item => ((SqlAdminNavigationItem)item).DbName)
                            .ToList();
        }

        public async Task<Dictionary<string, List<string>>> GetDboTablesSchema(string dbName, CancellationToken cancellationToken)
        {
            m_sqlQueryManagerModel.ChangeDatabase(dbName);
            var ds = await m_sqlQueryManagerModel.GetDboTablesSchema(cancellationToken);

            var dict = new Dictionary<string, List<string>>();

            // In the first table, column 0 of each row holds the table name and column 1 its
            // comma-separated column names. Example: a row (Orders, Id,Date) becomes dbo.Orders
            // mapped to Id and Date. A DBNull column list gives an empty list, and Split does not
            // trim spaces.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var tableName = row.ItemArray[0]?.ToString();
                if (tableName == null)
                {
                    continue;
                } 

                var columns = row.ItemArray[1];
                var tableColumns = columns == System.DBNull.Value ? new List<string>() : 
                    columns.ToString()?.Split(',').ToList();

                // TryAdd keeps the first row for a repeated table name and ignores later ones.
                dict.TryAdd("dbo."+tableName, tableColumns);
            }

            return dict;
        }
        
        public async Task<SqlQueryExecuteResult> SqlQueryExecuteAsync(string sqlQuery, string dbName, CancellationToken cancellationToken)
        {
            // Access is checked before the database is switched, so a denied call leaves the
            // model's current database unchanged.
            await CheckAccess();
            m_sqlQueryManagerModel.ChangeDatabase(dbName);
            return await m_sqlQueryManagerModel.SqlQueryExecuteAsync(sqlQuery, cancellationToken);
        }

        public async Task ChangeConnection(string dbServer, string dbLogin, string dbPassword, DataSourceTypes dbType, CancellationToken cancellationToken = default)
        {
            var dataSource = UserSession.DataSource;
            // The same server means no change at all, even if the login or password differ.
            if (dataSource.Connection.Server == dbServer)
            {
                return;
            }

            // Если в SQL Query DbExplorer сменили сервер, то возьмем параметры подключения от сессии
            if (!(UserSession.ConnectionSettings.Clone() is ConnectionSettings connection))
            {
                return;
            }

            // Обновим соединение в источнике данных
            dataSource.Connection = connection;
            // чтобы подключился без пользователя
            dataSource.Connection.UserId = 0;
            // The session now points at the cloned settings with user id 0, before the new server
            // and credentials are written into them.
            SetDataSource(dataSource);
        
            // The requested server and credentials are written into the connection object before
            // the model connects; the session data source holds that same object.
            if (!Utils.IsStringEmpty(dbServer))
            {
                connection.DataSourceType = dbType;
                connection.Server = dbServer;
                connection.UserName = dbLogin;
                connection.Password = dbPassword;
            }

            // The database is set to the master database of the access layer for the connection's
            // type, whether that type came from dbType or from the session settings.
            connection.DataBase = m_dbAccessProvider.ResolveDbAccess(connection.DataSourceType).GetMasterDatabase();
            
            // Connects to the requested server with a user id of 0, and access is checked against
            // that connection.
            await m_sqlQueryManagerModel.ChangeConnectionAsync(connection, true, cancellationToken);
            
            // If access is denied, the exception is raised after the session already holds the new
            // connection.
            await CheckAccess();
        }

        private async Task CheckAccess()
        {
            var result = await m_sqlQueryManagerModel.IsAllowedAsync();
            if (!result)
            {
                throw new SoftException(NO_ACCESS_EXCEPTION_MESSAGE);
            }
        }
    }
}
