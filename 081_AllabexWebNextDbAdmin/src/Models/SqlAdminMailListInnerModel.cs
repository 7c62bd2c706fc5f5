/*
 * Lists and removes mail messages of a database chosen by a tree node. Every call builds its own
 * data source from a clone of the session connection settings plus the node's database name,
 * database version and platform version, then resolves a fresh mail list model for it. Neither the
 * session connection nor the base class's cached data source is touched.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.Core.Multithreading;
using Allabex.DbAdmin.DomainModels.MailManager;
using Allabex.DbClient;
using Allabex.MailService.Common;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.DbAdmin.Models
{
    public class SqlAdminMailListInnerModel : SqlAdminInnerModel
    {
        private readonly ModelProvider<SqlAdminMailListModel> m_modelProviderSqlAdminMailList;
        
        public SqlAdminMailListInnerModel(ModelProvider<SqlAdminMailListModel> modelProviderSqlAdminMailList,
            IUserSessionAccessor userSessionAccessor, SqlAdminDataSourceStorage sqlAdminDataSourceStorage) : base(userSessionAccessor, sqlAdminDataSourceStorage)
        {
            m_modelProviderSqlAdminMailList = modelProviderSqlAdminMailList;
        }
        
        /// <summary>
        /// Returns only the Messages part of the model's result; progress and cancellation pass
        /// straight through to the model.
        /// </summary>
        public async Task<List<MailData>> LoadMessageListAsync(SqlAdminParam messageServerNode, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            var model = GetModel(messageServerNode);
            var outcome = await model.GetDataAsync(progress, cancellationToken);

            return outcome.Messages;
        }

        /// <summary>
        /// The two public removal methods differ only in the markDel flag they pass to the model:
        /// true here, false in DeleteMessagesAsync.
        /// </summary>
        public Task<SaveResult> MarkMessagesToDeleteAsync(SqlAdminParam messageServerNode, List<MailData> messages, CancellationToken cancellationToken)
        {
            return RemoveMailAsync(messageServerNode, messages, true, cancellationToken);
        }
        
        public Task<SaveResult> DeleteMessagesAsync(SqlAdminParam messageServerNode, List<MailData> messages, CancellationToken cancellationToken)
        {
            return RemoveMailAsync(messageServerNode, messages, false, cancellationToken);
        }

        private async Task<SaveResult> RemoveMailAsync(SqlAdminParam messageServerNode, List<MailData> messages, bool markDel, CancellationToken cancellationToken)
        {
            var model = GetModel(messageServerNode);
            await model.RemoveMailAsync(messages, markDel, cancellationToken);

            // Returns a default SaveResult whatever the outcome; a failure surfaces only as an
            // exception from the model.
            return new SaveResult();
        }
        
        
        private SqlAdminMailListModel GetModel(SqlAdminParam messageServerNode)
        {
            var dataSource = GetDataSource(messageServerNode);
            
            return m_modelProviderSqlAdminMailList.ResolveModel(dataSource);
        }
        
        
        /// <summary>
        /// This overload is distinct from the base's parameterless, cached GetDataSource. The cast
        /// requires Clone to return ConnectionSettings and throws otherwise.
        /// </summary>
        private DataSource GetDataSource(SqlAdminParam messageServerNode)
        {
            return DataSourceCreator.GetDataSource((ConnectionSettings)UserSession.ConnectionSettings.Clone(), messageServerNode.INode.DbName,
                messageServerNode.INode.DbVersion, messageServerNode.INode.PlatformVersion);
        }
    }
}
