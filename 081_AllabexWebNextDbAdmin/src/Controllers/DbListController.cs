/*
 * Exposes the SQL administrator's database tree as controller actions, limited by
 * UserSessionIsAuthorized to "IsSysAdmin". Each action takes its arguments from fields of the JSON
 * body, or from no body for Load and DefaultBackupPath. It hands them to the injected
 * DbListInnerModel, in most cases with the request's cancellation token, and returns the model's
 * result unchanged. The controller keeps no state besides that model. The load actions and
 * CopyDataBase also pass the base controller's SignalR_Progress so the model can report progress.
 * ShrinkDatabase and TurnSwitchMailServer get no result from the model and answer an empty
 * SaveResult once it finishes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.DbAdmin.DomainObjects;
using Allabex.WebNext.Core;
using Allabex.WebNext.DbAdmin.Dto;
using Allabex.WebNext.DbAdmin.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.DbAdmin.Controllers
{
    /// <summary>
    /// The database tree of the SQL administrator: loading the tree and its branches, and the
    /// operations of its nodes, each carried out by <see cref="DbListInnerModel"/>. Base of the
    /// controllers that work on a database of the tree.
    /// </summary>
    [UserSessionIsAuthorized("IsSysAdmin")]
    public class DbListController : BaseSqlAdminController
    {
        /// <summary>
        /// Set once in the constructor. Derived controllers reach the same model instance through
        /// this property.
        /// </summary>
        protected DbListInnerModel DbListInnerModel { get; }

        /// <summary>
        /// All four dependencies come from dependency injection. The first three go to the base
        /// controller and only the model is kept here.
        /// </summary>
        public DbListController(SqlAdminDataSourceStorage sqlAdminDataSourceStorage, ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor, DbListInnerModel dbListInnerModel)
            : base(sqlAdminDataSourceStorage, loggerFactory, userSessionAccessor)
        {
            DbListInnerModel = dbListInnerModel;
        }

        /// <summary>
        /// Id the client gives its call (header "RequestId"); the request's trace id when it sends none.
        /// </summary>
        protected string RequestId
        {
            get
            {
                // A missing header gives an empty value, so ToString returns an empty string and
                // the trace id is used. With no HttpContext, both branches give null.
                var requestId = HttpContext?.Request.Headers["RequestId"].ToString();
                return string.IsNullOrEmpty(requestId) ? HttpContext?.TraceIdentifier : requestId;
            }
        }

        /// <summary>
        /// Loads the whole tree. The progress sink lets the model report while it loads, and the
        /// token lets an aborted request stop the load.
        /// </summary>
        public Task<SqlAdminLoadDto> Load(CancellationToken cancellationToken)
        {
            return DbListInnerModel.Load(SignalR_Progress, cancellationToken);
        }

        /// <summary>
        /// Same as Load, but the model starts from the key that the client sends in request.key.
        /// </summary>
        public Task<SqlAdminLoadDto> LoadByKey([FromBody] LoadDbListOutcomeByKeyDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.Load(request.key, SignalR_Progress, cancellationToken);
        }

        /// <summary>
        /// Loads the node's branch with the master and database session keys from the request. This
        /// action takes no cancellation token.
        /// </summary>
        public Task<DbListBranchDto> GetNodeBranch([FromBody] DbListMasterKeyRequestDto request)
        {
            return DbListInnerModel.GetNodeBranchAsync(request.node, request.masterSessionKey, request.dbSessionKey);
        }

        /// <summary>
        /// Asks the model about other sessions on the database named in the request. The answer
        /// comes back as a SaveResult.
        /// </summary>
        public Task<SaveResult> CheckDbConnectionsExists([FromBody] DbNameRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.CheckDbConnectionsExistsAsync(request.dbName, cancellationToken);
        }

        public Task<SaveResult> RenameDatabase([FromBody] DbNameRequestDto request, CancellationToken cancellationToken)
        {
            // dbName is the current name and newDbName the target name. Both come from the same
            // request type that DeleteDatabase and CheckDbConnectionsExists use.
            return DbListInnerModel.RenameDatabaseAsync(request.dbName, request.newDbName, cancellationToken);
        }

        public Task<SaveResult> DeleteDatabase([FromBody] DbNameRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.DeleteDatabaseAsync(request.dbName, cancellationToken);
        }

        public Task<bool> UpdateStatisticDatabase([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            // From here on, most node operations take only request.node and pass back the model's
            // bool, SaveResult or other result as it is.
            return DbListInnerModel.UpdateStatisticDatabaseAsync(request.node, cancellationToken);
        }

        public Task<bool> IndexDefragmentation([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.IndexDefragmentationAsync(request.node, cancellationToken);
        }

        public Task<bool> ReindexDatabase([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.ReindexDatabaseAsync(request.node, cancellationToken);
        }

        public async Task<SaveResult> ShrinkDatabase([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            // The model returns no value, so success is reported as an empty SaveResult. An
            // exception from the model is not caught here and ends the request.
            await DbListInnerModel.ShrinkDatabaseAsync(request.node, cancellationToken);
            return new SaveResult();
        }

        public Task<SaveResult> CheckDatabase([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.CheckDatabaseAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> CheckMigration([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.CheckMigrationAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> RunMigration([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.RunMigrationAsync(request.node, cancellationToken);
        }

        public Task<string> GetPerformanceInformation([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.GetPerformanceInformationAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> ReadDatabaseProperty([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.ReadDatabasePropertyAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> SetTraceStatus([FromBody] DbListTraceStatusRequestDto request, CancellationToken cancellationToken)
        {
            // The trace status applies to the server and not to a node, so only the flag is
            // passed.
            return DbListInnerModel.SetTraceStatusAsync(request.enableTrace, cancellationToken);
        }

        public Task<QueryResult> DefaultBackupPath(CancellationToken cancellationToken)
        {
            return DbListInnerModel.DefaultBackupPathAsync(cancellationToken);
        }

        /// <summary>
        /// Path of a new backup of the database in the folder given: "&lt;folder&gt;/&lt;db&gt;_&lt;timestamp&gt;.bak".
        /// </summary>
        public QueryResult CreateBackupFilePath([FromBody] DbListBackupRequestDto request)
        {
            // The model returns the path directly rather than as a task, so this action is
            // synchronous and wraps the string in a QueryResult.
            return new QueryResult(DbListInnerModel.CreateBackupFilePath(request.dbName, request.backupFilePath));
        }

        public Task<SaveResult> CheckBackupSpace([FromBody] Dto.Request.DbListCheckBackupRequestDto request, CancellationToken cancellationToken)
        {
            // Uses the same request type as BackupDataBase, so one backupParams object serves both
            // the space check and the backup itself.
            return DbListInnerModel.CheckBackupSpaceAsync(request.backupParams, cancellationToken);
        }

        public Task<SaveResult> BackupDataBase([FromBody] Dto.Request.DbListCheckBackupRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.BackupDataBaseAsync(request.backupParams, cancellationToken);
        }

        public Task<QueryResult> CheckSourceDatabase([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.CheckSourceDatabaseAsync(request.node, cancellationToken);
        }

        public Task<GetDbFilesInfoDto> GetDbFilesInfo([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.GetDbFilesInfoAsync(request.node, cancellationToken);
        }

        public Task<CheckFilesExistsDto> CheckFilesExists([FromBody] DbListCopyFilesRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.CheckFilesExistsAsync(request.files, cancellationToken);
        }

        public Task<SaveResult> CheckCopyDatabaseSpace([FromBody] DbListCheckCopyRequestDto request, CancellationToken cancellationToken)
        {
            // The copy space check gets the node, the file list and the backup folder together
            // from one request.
            return DbListInnerModel.CheckCopyDatabaseSpaceAsync(request.node, request.files, request.backupFilePath, cancellationToken);
        }

        public Task<SaveResult> CopyDataBase([FromBody] DbListCopyDbRequestDto request, CancellationToken cancellationToken)
        {
            // Passes every copy setting from the request, together with SignalR_Progress. Apart
            // from the two load actions, this is the only action that gives the model a progress
            // sink.
            return DbListInnerModel.CopyDataBaseAsync(request.node, request.dbName, request.deleteTempFile, request.files, request.backupFilePath, SignalR_Progress, cancellationToken);
        }

        public Task<SaveResult> DeleteMailProfile([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.DeleteMailProfileAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> CreateMessageServer([FromBody] CreateMessageServerRequestDto request, CancellationToken cancellationToken)
        {
            // The new message server's name, path, check interval and message lifetime all come
            // from the request, next to the node it is created for.
            return DbListInnerModel.CreateMessageServerAsync(request.node, request.name, request.path, request.checkMessagesInterval, request.messageLifeTime, cancellationToken);
        }

        public Task<SaveResult> DetachMessageServer([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.DetachMessageServerAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> AttachMessageServer([FromBody] DbMessageServerNameRequestDto request, CancellationToken cancellationToken)
        {
            // messageServerName names the server to link, and dbIds lists the databases to link to
            // it.
            return DbListInnerModel.AttachMessageServerAsync(request.node, request.messageServerName, request.dbIds, cancellationToken);
        }

        public Task<List<string>> SearchMessageServers([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.SearchMessageServersAsync(request.node, cancellationToken);
        }

        public Task<List<Dictionary<string, object>>> GetMessageServerDatabases([FromBody] DbMessageServerNameRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.GetMessageServerDatabasesAsync(request.node, request.messageServerName, cancellationToken);
        }

        public Task<MessageServerConfigResult> LoadMessageServerConfig([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.LoadMessageServerConfigAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> UpdateMessageServerConfig([FromBody] DbMessageUpdateConfigRequestDto request, CancellationToken cancellationToken)
        {
            // Only the check interval and the message lifetime are updated. The server is
            // identified by the node.
            return DbListInnerModel.UpdateMessageServerConfigAsync(request.node, request.checkMessagesInterval, request.messageLifeTime, cancellationToken);
        }

        public Task<bool> UpdateLinksMessageServer([FromBody] DbMessageServerNameRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.UpdateLinksMessageServerAsync(request.node, request.dbIds, cancellationToken);
        }

        public async Task<SaveResult> TurnSwitchMailServer([FromBody] DbMailServerStateDto request, CancellationToken cancellationToken)
        {
            // As with ShrinkDatabase, the model gives no result, so an empty SaveResult stands for
            // success once the switch has run.
            await DbListInnerModel.TurnSwitchMailServerAsync(request.isTurnOn, cancellationToken);
            return new SaveResult();
        }

        public Task<SaveResult> CreatePrimaryDocumentsServer([FromBody] DbPrimaryConfigRequestDto request, CancellationToken cancellationToken)
        {
            // createConfig carries the settings of the new server as one object, which is passed
            // on as it is.
            return DbListInnerModel.CreatePrimaryDocumentsServerAsync(request.node, request.createConfig, cancellationToken);
        }

        public Task<SaveResult> DeletePrimaryDocumentsServer([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.DeletePrimaryDocumentsServerAsync(request.node, cancellationToken);
        }

        public Task<SaveResult> SyncUsersPrimaryDocumentServer([FromBody] DbListNodeBranchDataRequestDto request, CancellationToken cancellationToken)
        {
            return DbListInnerModel.SyncUsersPrimaryDocumentServerAsync(request.node, cancellationToken);
        }

        public Task<HtmlResult> GetDbUpdateInfo([FromBody] GetDbUpdateInfoRequestDto request, CancellationToken cancellationToken)
        {
            // mode and guid select the update information. Neither depends on a tree node.
            return DbListInnerModel.GetDbUpdateInfoAsync(request.mode, request.guid, cancellationToken);
        }

        public Task<SaveResult> SetKsIdAuth([FromBody] SetKsIdAuthRequestDto request, CancellationToken cancellationToken)
        {
            // Passes the login and the password for the node's database to the model as they are
            // received.
            return DbListInnerModel.SetKsIdAuthAsync(request.node, request.login, request.password, cancellationToken);
        }

        public Task<GetSoftwareObjectDto> GetSoftwareObjects([FromBody] DownloadSoftwareObjectsDto request, CancellationToken cancellationToken)
        {
            // Works on a database found by session key and name rather than by a tree node.
            return DbListInnerModel.GetSoftwareObjectsAsync(request.dbSessionKey, request.dbName, cancellationToken);
        }
    }
}
