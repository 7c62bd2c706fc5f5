/*
 * Serves one user session of a web database-admin screen. It loads the server and database tree,
 * expands single nodes and passes maintenance work to a DbListModel: backup, copy, migration
 * checks, message and mail servers, primary-document servers and export of software objects. Keys
 * in SqlAdminDataSourceStorage tie later client requests to a data source. Load stores one for a
 * system-database session, and GetNodeBranchAsync issues a new per-database key each time a
 * database node is expanded. Each operation first goes through GetModelAsync, which resolves the
 * model, resets its Outcome and sets MainDataSource. DataSet results are mapped into DTOs,
 * SaveResult or QueryResult by column name or position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Archiver;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.DbAdmin.DomainModels;
using Allabex.DbAdmin.DomainObjects;
using Allabex.DbAdmin.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Utilites;
using Allabex.WebNext.DbAdmin.Dto;
using Microsoft.AspNetCore.Http;
using ModelProvider = Allabex.Core.DomainModels.Abstract.ModelProvider<Allabex.DbAdmin.DomainModels.DbListModel>;


namespace Allabex.WebNext.DbAdmin.Models
{
    public class DbListInnerModel : SqlAdminInnerModel
    {
        private readonly ModelProvider m_modelProviderDbList;

        /// <summary>
        /// Holds the model from the most recent GetModelAsync call; each call overwrites it, so it
        /// is never reused between calls.
        /// </summary>
        private DbListModel m_dbListModel;

        /// <summary>
        /// Resolved once in the constructor from the session's DataSource, so later changes of
        /// DataSourceKey do not affect it; only GetDbUpdateInfoAsync uses it.
        /// </summary>
        private readonly ProjectClassModel m_projectClassModel;

        private readonly SevenZipArchiver m_archiver;

        public DbListInnerModel(
            IUserSessionAccessor userSessionAccessor,
            ModelProvider modelProviderDbList,
            SqlAdminDataSourceStorage sqlAdminDataSourceStorage,
            ModelProvider<ProjectClassModel> projectClassModelProvider,
            SevenZipArchiver archiver)
            : base(userSessionAccessor, sqlAdminDataSourceStorage)
        {
            m_modelProviderDbList = modelProviderDbList;

            m_projectClassModel = projectClassModelProvider.ResolveModel(userSessionAccessor.UserSession.DataSource);
            m_archiver = archiver;
        }

        public async Task<SqlAdminLoadDto> Load(IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            // A session opened on a concrete database uses the key already held in DataSourceKey.
            // Only a session on the server's system database ("master", PostgreSQL's "postgres")
            // stores its data source under a newly created key, which is returned to the client in
            // the load result.
            if (!UserSession.DataBase.Equals(Allabex.Core.Data.Client.DataProvider.GetMasterDatabase(UserSession.ConnectionSettings.DataSourceType)))
            {
                return await LoadInner(UserSession, progress, cancellationToken);
            }

            // This check runs before anything is stored, so a session without a data source gets
            // no key and nothing is loaded.
            if (UserSession.DataSource == null)
            {
                throw new AuthorizationException(NO_ACCESS_EXCEPTION_MESSAGE);
            }
            
            // The new key replaces DataSourceKey before LoadInner runs, so the model is resolved
            // against it and the key is sent back in the DTO. The client can later pass it to
            // Load(key, ...) or as masterSessionKey to GetNodeBranchAsync.
            DataSourceKey = CreateDataSourceKey();
            await SqlAdminDataSourceStorage.PutAsync(DataSourceKey, UserSession.DataSource);
             
            return await LoadInner(UserSession, progress, cancellationToken);
        }

        /// <summary>
        /// Reuses a key the client already holds; nothing is written to storage, so the model can
        /// only resolve if something was stored under that key earlier.
        /// </summary>
        public async Task<SqlAdminLoadDto> Load(string key, IProgress<ProgressInfo> progress,
            CancellationToken cancellationToken)
        {
            DataSourceKey = key;            
            return await LoadInner(UserSession, progress, cancellationToken);
        }

        /// <summary>
        /// Resolves the model, gets or builds its tree outcome, then converts only the direct
        /// children of the tree root into the client node list. Server, user and provider type are
        /// read from the model's connection settings.
        /// </summary>
        private async Task<SqlAdminLoadDto> LoadInner(
            UserSession userSession,
            IProgress<ProgressInfo> progress,
            CancellationToken cancellationToken)
        {

            var model = await GetModelAsync();
            var outcome = await GetOutcomeAsync(model, progress, cancellationToken);
            var sqlTree = await TreeSqlAdmin
              .GetTreeAsync(userSession, outcome.Tree.DirectChildren.Nodes, model, cancellationToken);
            return new SqlAdminLoadDto {
                key = DataSourceKey,
                server = model.ConnectionSettings.Server,
                user = model.ConnectionSettings.UserName,
                dataSourceType = model.DataSourceType.ToString(),
                tree = sqlTree.nodes.ToList()
            };
        }

        /// <summary>
        /// Returns the model's existing outcome only when it already has a Tree. Otherwise Outcome
        /// is cleared and the whole tree is fetched through GetDataAsync, which reports to progress
        /// and honours cancellation.
        /// </summary>
        private static async Task<DbTreeOutcome> GetOutcomeAsync(DbListModel dbListModel,
            IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            var outcome = dbListModel.Outcome;
            if (outcome?.Tree != null) return outcome;
            dbListModel.Outcome = null;
            outcome = await dbListModel.GetDataAsync(progress, cancellationToken);
            return outcome;
        }

        /// <summary>
        /// Refreshes one expanded node and returns it with its context menu. For a database node it
        /// also returns a fresh dbSessionKey that points at that database's own data source.
        /// </summary>
        public async Task<DbListBranchDto> GetNodeBranchAsync(SqlAdminParam node, string masterSessionKey, string dbSessionKey)
        {
            // The master key wins when both keys are given. The model is then resolved for the
            // server-level source, and the database key is only used for the switch below.
            DataSourceKey = masterSessionKey ?? dbSessionKey;

            var nodeItem = node.ToINode();
            var model = await GetModelAsync();
            switch (node.INode.SqlAdminNodeType)
            {
                case SqlAdminNodeType.SqlServerDb:
                    await model.UpdateDatabaseBranchAsync(nodeItem);
                    // Runs after the branch update. The old database key is removed and a new one
                    // issued, so the client must keep the key returned in the DTO.
                    dbSessionKey = await PutDatabaseDataSourceToStorageAsync(node, dbSessionKey);
                    break;
                case SqlAdminNodeType.SqlServerBranchMessageServer:
                    await model.UpdateMailBranchAsync(nodeItem);
                    break;
                default:
                    // Any other node type ends the request with this exception. No branch is
                    // updated and no key is rotated.
                    throw new BadHttpRequestException("Unknown mode");
            }

            // The tree is built from a one-element array, which is why nodes[0] below is the
            // requested node.
            var outcome = await TreeSqlAdmin
                .GetTreeAsync(UserSession, new INode<INavigationItem>[]{nodeItem}, model);
            var menuNode = await model.GetMenuAsync(nodeItem);
            // The menu items come from the direct children of the menu tree only. Deeper levels of
            // that tree are not mapped.
            outcome.nodes[0].Menu = menuNode.DirectChildren.Nodes
                .Select(TreeSqlAdmin.BuildNodeMenuItem)
                .ToArray();

            return new DbListBranchDto
            {
                data = outcome.nodes,
                dbSessionKey = dbSessionKey
            };
        }

        /// <summary>
        /// Returns the raw menu tree for a node. Unlike GetNodeBranchAsync, it does not change
        /// DataSourceKey first.
        /// </summary>
        private async Task<ITree<INavigationItem>> GetNodeMenuAsync(SqlAdminParam node)
        {
            var model = await GetModelAsync();
            return await model.GetMenuAsync(node.ToINode());
        }

        public async Task<SaveResult> CheckDbConnectionsExistsAsync(string dbName, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            // The session's own DataSource is passed here, not the source resolved through
            // DataSourceKey that the model was built from.
            return await model.CheckDbConnectionsExistsAsync(dbName, UserSession.DataSource, cancellationToken);
        }
        
        public async Task<SaveResult> RenameDatabaseAsync(string dbName, string newDbName, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.RenameDatabaseAsync(dbName, newDbName, cancellationToken);
        }

        public async Task<SaveResult> DeleteDatabaseAsync(string dbName, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.DeleteDatabaseAsync(dbName, null, cancellationToken);
        }

        public async Task<bool> UpdateStatisticDatabaseAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.UpdateStatisticDatabaseAsync(node.ToINode(), cancellationToken);
        }

        public async Task<bool> IndexDefragmentationAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.IndexDefragmentationAsync(node.ToINode(), cancellationToken);
        }

        public async Task<bool> ReindexDatabaseAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.ReindexDatabaseAsync(node.ToINode(), cancellationToken);
        }

        public async Task ShrinkDatabaseAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            await model.ShrinkDatabaseAsync(node.ToINode(), cancellationToken);
        }

        public async Task<SaveResult> CheckDatabaseAsync(SqlAdminParam node, CancellationToken cancellationToken = default)
        {
            var model = await GetModelAsync();
            return await model.CheckDatabaseAsync(node.ToINode(), cancellationToken);
        }

        public async Task<SaveResult> CheckMigrationAsync(SqlAdminParam node, CancellationToken cancellationToken = default)
        {
            var model = await GetModelAsync();
            var result = await model.CheckMigrationAsync(node.ToINode(), cancellationToken);

            // The first constructor argument is true exactly when HtmlCode is null or empty. The
            // HTML text itself is passed as the second argument either way.
            return new SaveResult(string.IsNullOrEmpty(result.HtmlCode), result.HtmlCode);
        }

        public async Task<SaveResult> RunMigrationAsync(SqlAdminParam node, CancellationToken cancellationToken = default)
        {
            var model = await GetModelAsync();
            var result = await model.RunMigrationAsync(node.ToINode(), cancellationToken);

            return new SaveResult(string.IsNullOrEmpty(result.HtmlCode), result.HtmlCode);
        }

        public async Task<string> GetPerformanceInformationAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var dataSource = model.GetDataSource(node.ToINode());
            var data = await model.ReadPerformanceInformationAsync(dataSource, cancellationToken);

            // GetXml serialises the whole DataSet. A null result becomes the literal text "No
            // Data" instead of an error.
            return data?.GetXml() ?? "No Data";
        }
         
        public async Task<SaveResult> ReadDatabasePropertyAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var dataSource = model.GetDataSource(node.ToINode());
            var result = await model.ReadDatabasePropertyAsync(dataSource, cancellationToken);

            // The property text from the model is returned only as the Message; no other field of
            // the SaveResult is set.
            return new SaveResult {Message = result};
        }

        public async Task<SaveResult> SetTraceStatusAsync(bool enableTrace, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            await model.SetTraceStatusAsync(enableTrace, cancellationToken);

            return new SaveResult();
        }

        public async Task<QueryResult> DefaultBackupPathAsync(CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var path = await model.DefaultBackupPathAsync(cancellationToken);

            return new QueryResult(path);
        }

        public async Task<SaveResult> CheckBackupSpaceAsync(BackupDataBaseParams backupParams, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();

            // Two paths are checked: the backup target and the server-side copy location built
            // from the session. The saveOnServer flag is passed along with them.
            var fullPath = SqlAdminPathProvider.FullBackupPath(backupParams);
            var fullPathLocale = SqlAdminPathProvider.FullServerBackupDbPath(UserSession, backupParams);

            return await model.CheckBackupSpaceAsync(backupParams.dbName, fullPath, fullPathLocale, backupParams.saveOnServer, cancellationToken);
        }

        /// <summary>
        /// Backs up first and copies to the server location only after a backup that did not fail.
        /// A null result from the backup step throws. The caller always gets the backup's own
        /// SaveResult.
        /// </summary>
        public async Task<SaveResult> BackupDataBaseAsync(BackupDataBaseParams backupParams, CancellationToken cancellationToken)
        {
            var backupDbResult = await DoBackupDataBaseAsync(backupParams, cancellationToken);
            
            if (backupDbResult == null)
            {
                throw new ArgumentNullException(nameof(backupDbResult));
            }

            if (backupDbResult.Fail)
            {
                return backupDbResult;
            }

            if (backupParams.saveOnServer)
            {
                // This copy only runs when saveOnServer is set. Its outcome is handled inside
                // DoLocalBackupDataBaseAsync and is not merged into the returned result.
                await DoLocalBackupDataBaseAsync(backupParams, cancellationToken);
            }

            return backupDbResult;
        }
        
        private async Task<SaveResult> DoBackupDataBaseAsync(BackupDataBaseParams backupParams, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var fullPath = SqlAdminPathProvider.FullBackupPath(backupParams);
            // Uses the same FullBackupPath as CheckBackupSpaceAsync and the later copy step, so
            // all three refer to one backup file.
            return await model.BackupDatabaseAsync(backupParams.dbName, fullPath, backupParams.compression, false, cancellationToken);

        }
        
        /// <summary>
        /// Copies the backup file at FullBackupPath to the session-specific server path. On success
        /// it blanks the Message of the copy result.
        /// </summary>
        private async Task DoLocalBackupDataBaseAsync(BackupDataBaseParams backupParams, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var serverPath = SqlAdminPathProvider.FullServerBackupDbPath(UserSession, backupParams);

            var result = await model.CopyBackupLocalAsync(SqlAdminPathProvider.FullBackupPath(backupParams), serverPath, cancellationToken);

            if (!result.Fail)
            {
                result.Message = "";
            }
        }

        public async Task<QueryResult> CheckSourceDatabaseAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var ds = await model.CheckSourceDatabaseAsync(node.ToINode(), cancellationToken);
            // A null DataSet gives a null directory. Otherwise the "fd" column of the first row of
            // the first table is read, and an empty table throws before a result is built.
            var fileDir = ds?.Tables[0].Rows[0]["fd"].ToString();
            
            return new QueryResult(fileDir);
        }

        public async Task<GetDbFilesInfoDto> GetDbFilesInfoAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var ds = await model.GetDbFilesInfoAsync(node.ToINode(), cancellationToken);
            var dsRows = ds.Tables[0].Rows;
            var dataSource = await GetDataSource();

            // The result column names differ by provider, so each of these switches picks the
            // header the model's query returns. Any provider other than MSSQL or PostgreSQL throws
            // ArgumentOutOfRangeException after the query has already run.
            var nameColumn = dataSource.DataSourceType switch
            {
                DataSourceTypes.MSSQL => "логическое имя",
                DataSourceTypes.PostgreSQL => "база данных",
                _ => throw new ArgumentOutOfRangeException(nameof(dataSource.DataSourceType))
            };

            var pathColumn = dataSource.DataSourceType switch
            {
                DataSourceTypes.MSSQL => "имя файла",
                DataSourceTypes.PostgreSQL => "путь до файлов данных",
                _ => throw new ArgumentOutOfRangeException(nameof(dataSource.DataSourceType))
            };

            var sizeColumn = dataSource.DataSourceType switch
            {
                DataSourceTypes.MSSQL => "размер файла в мб",
                DataSourceTypes.PostgreSQL => "размер",
                _ => throw new ArgumentOutOfRangeException(nameof(dataSource.DataSourceType))
            };

            // Each row becomes one DTO. "n" is converted with Convert.ToInt32, so a DBNull in that
            // column throws InvalidCastException, while the other fields are taken as text.
            var rows = dsRows.Cast<DataRow>().Select((row) => new GetDbFilesInfoRowDto
            {
                name = row[nameColumn].ToString(),
                path = row[pathColumn].ToString(),
                num = Convert.ToInt32(row["n"]),
                size = row[sizeColumn].ToString() ?? "0",
                
            }).ToList();
                        
            return new GetDbFilesInfoDto
            {
                rows = rows
            };
        }

        public async Task<CheckFilesExistsDto> CheckFilesExistsAsync(CopyDbFilesDto files, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var ds = await model.CheckFilesExistsAsync(files, cancellationToken);

            var isFileExist = false;
            var fileName = "";
            // With no DataSet or no tables, the result stays false with an empty file name.
            // Otherwise column 0 of the first row is read as the flag and column 1 as the name.
            if (ds?.Tables?.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];
                isFileExist = Convert.ToBoolean(row[0]);
                fileName = row[1].ToString();
            }

            return new CheckFilesExistsDto
            {
                isFileExist = isFileExist,
                fileName = fileName
            };
        }

        /// <summary>
        /// Appends a separator only when needed, then the timestamped file name. A null path throws
        /// on LastIndexOf.
        /// </summary>
        public static string CreateBackupFilePath(string dbName, string backupFilePath)
        {

            var ds = Path.DirectorySeparatorChar;
            var ads = Path.AltDirectorySeparatorChar;

            var lastIndex = backupFilePath.LastIndexOf(ds);
            var lastIndexAlt = backupFilePath.LastIndexOf(ads);

            // A primary separator that is not the last character wins. Failing that, the alternate
            // separator is added when it occurs before the end or when neither occurs. With '\' as
            // primary, "D:/bak" becomes "D:/bak/crm_...bak" and "bak" becomes "bak/crm_...bak". On
            // Unix both separators are '/'.
            if (lastIndex >= 0 && lastIndex < backupFilePath.Length - 1)
            {
                backupFilePath += ds;
            }
            else if ((lastIndexAlt >= 0 && lastIndexAlt < backupFilePath.Length - 1) ||
                    (lastIndex < 0 && lastIndexAlt < 0))
            {
                backupFilePath += ads;
            }

            // The file name is "<dbName>_<timestamp>.bak" with a 14-digit stamp. For example,
            // "D:\bak" with dbName "crm" becomes "D:\bak\crm_20240101213015.bak", and "D:\bak\"
            // keeps its single backslash.
            backupFilePath += $"{dbName}_{DateTime.Now:yyyyMMddHHmmss}.bak";

            return backupFilePath;
        }

        public async Task<SaveResult> CheckCopyDatabaseSpaceAsync(SqlAdminParam node, CopyDbFilesDto files, string backupPath,
            CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.CheckCopyDatabaseSpaceAsync(node.ToINode(), files, backupPath, cancellationToken);
        }

        public async Task<SaveResult> CopyDataBaseAsync(SqlAdminParam node, string dbName, bool deleteTempFile, Dictionary<string, string> files, string fileBackupPath, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            // Progress and cancellation go straight to the model; any reporting comes from there.
            return await model.CopyDataBaseAsync(node.ToINode(), dbName, deleteTempFile, files, fileBackupPath, progress, cancellationToken);
        }

        public async Task<SaveResult> DeleteMailProfileAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.DeleteMailProfileAsync(node.ToINode(), cancellationToken);
            // The model reports success as a bool, and the SaveResult receives its negation as the
            // first argument. The other bool-returning server operations below use the same
            // mapping.
            return new SaveResult(!success);
        }

        public async Task<SaveResult> CreateMessageServerAsync(SqlAdminParam node, string dbName, string dbDir, int queryInterval, int lifetime, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.CreateMessageServerAsync(node.ToINode(), dbName, dbDir, queryInterval, lifetime,
                cancellationToken);
            return new SaveResult(!success);
        }

        public async Task<SaveResult> DetachMessageServerAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();

            //Hack чтобы получить дочерний узел
            var fakeNode = new SqlAdminParam
            {
                INode = new SqlAdminNavigationItem(),
                children = new List<SqlAdminParam> {node},
            };
            // Making the node a child of a blank root lets AllChildren search the node itself and
            // everything under it.
            var fakeINode = fakeNode.ToINode();
            // Takes the first descendant of message-server type. Data is cast directly, so a node
            // whose Data is not a SqlAdminNavigationItem throws InvalidCastException.
            var messageNode = fakeINode.AllChildren.Nodes.FirstOrDefault(n => ((SqlAdminNavigationItem)n.Data).SqlAdminNodeType == SqlAdminNodeType.SqlServerMessageServer);

            if (messageNode == null)
            {
                // Thrown when no message-server node exists anywhere in the sent subtree, so the
                // model is never called.
                throw new ArgumentNullException(nameof(messageNode));
            }

            var success = await model.DetachMessageServerAsync(messageNode, cancellationToken);
            return new SaveResult(!success);
        }

        public async Task<SaveResult> AttachMessageServerAsync(SqlAdminParam node, string messageServerName, List<int> dbIds, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.AttachMessageServerAsync(node.ToINode(), messageServerName, dbIds, cancellationToken);
            return new SaveResult(!success);
        }

        public async Task<List<string>> SearchMessageServersAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.SearchMessageServersAsync(node.ToINode(), cancellationToken);
        }

        public async Task<List<Dictionary<string, object>>> GetMessageServerDatabasesAsync(SqlAdminParam node, string messageServerName, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();

            var ds = await model.GetMessageServerDatabasesAsync(node.ToINode(), messageServerName, cancellationToken);

            // Any missing DataSet, missing table or zero rows all give an empty list rather than
            // null.
            if (ds?.Tables?.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return DataTableUtils.GetJsonRows(ds.Tables[0]);
            }

            return new List<Dictionary<string, object>>();
        }

        public async Task<MessageServerConfigResult> LoadMessageServerConfigAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            return await model.LoadMessageServerConfigAsync(node.ToINode(), cancellationToken);
        }

        public async Task<SaveResult> UpdateMessageServerConfigAsync(SqlAdminParam node, int queryInterval, int lifetime, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.UpdateMessageServerConfigAsync(node.ToINode(), queryInterval, lifetime, cancellationToken);
            return new SaveResult(!success);
        }

        public async Task<bool> UpdateLinksMessageServerAsync(SqlAdminParam node, List<int> dbOIds, CancellationToken cancellationToken)
        {
            var db = (await GetModelAsync());
            // ToINode is called twice, so GetDatabase and the update each receive their own
            // converted node built from the same parameter.
            var dataBase = db.GetDatabase(node.ToINode());
            return await db.UpdateLinksMessageServerAsync(node.ToINode(), dataBase, dbOIds, cancellationToken).ConfigureAwait(false);
        }
        
        public async Task TurnSwitchMailServerAsync(bool mode, CancellationToken cancellationToken)
        {
            var db = await GetModelAsync();
            await db.TurnSwitchMailServerAsync(mode, cancellationToken);
        }
        
        public async Task<SaveResult> CreatePrimaryDocumentsServerAsync(SqlAdminParam node, CreatePrimaryDocumentServerConfig config, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.CreatePrimaryDocumentsServerAsync(
              node.ToINode(),
              config.mode,
              config.serverName,
              config.primaryDocumentServerName,
              config.remoteUsername,
              config.remotePassword,
              config.primaryDocumentServerPath,
              cancellationToken);

            return new SaveResult(!success);
        }

        public async Task<SaveResult> DeletePrimaryDocumentsServerAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.DeletePrimaryDocumentsServerAsync(node.ToINode(), cancellationToken);

            return new SaveResult(!success);
        }

        public async Task<SaveResult> SyncUsersPrimaryDocumentServerAsync(SqlAdminParam node, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            var success = await model.SyncUsersPrimaryDocumentsServerAsync(node.ToINode(), cancellationToken);

            return new SaveResult(!success);
        }

        public async Task<HtmlResult> GetDbUpdateInfoAsync(string mode, string guid, CancellationToken cancellationToken)
        {
            // Runs against the model resolved at construction and ignores DataSourceKey and
            // GetModelAsync.
            return await m_projectClassModel.GetDbUpdateInfoAsync(mode, guid, cancellationToken);
        }

        public async Task<SaveResult> SetKsIdAuthAsync(SqlAdminParam node, string login, string password, CancellationToken cancellationToken)
        {
            var model = await GetModelAsync();
            // The model's SaveResult is returned unchanged, unlike the bool-based operations that
            // build a new one.
            var res = await model.SetCommonLoginAsync(node.ToINode(), login, password, cancellationToken);

            return res;
        }

        public async Task<GetSoftwareObjectDto> GetSoftwareObjectsAsync(string dbSessionKey, string dbName, CancellationToken cancellationToken = default)
        {
            // The database key is used, so the objects are read from the database's own data
            // source rather than the server-level one.
            DataSourceKey = dbSessionKey;
            var model = await GetModelAsync();
            var archiveName = dbName + "_objects";
            var archiveDir = SqlAdminPathProvider.SoftwareObjectsArchiveFolderPathPhis(UserSession);

            try
            {
                // Rejects a dbName that would put the export folder or the zip outside archiveDir.
                // For example, "..\x" resolves above archiveDir and makes the check fail.
                if (!IsInsideFolder(archiveDir, Path.Combine(archiveDir, dbName)) ||
                    !IsInsideFolder(archiveDir, Path.Combine(archiveDir, archiveName + ".zip")))
                {
                    throw new ArgumentException(nameof(dbName));
                }

                var res = await model.DownloadSoftwareObjectsAsync(dbName, cancellationToken);
                if (res?.Data == null)
                {
                    // Thrown inside the try block, so the catch below replaces this message. The
                    // path check's ArgumentException is replaced the same way.
                    throw new SoftException("Программные объекты БД отсутствуют");
                }

                await model.WriteToFileSoftwareObjectsAsync(dbName, res.Data, archiveDir, cancellationToken);
                // Zips the folder written for dbName into "<dbName>_objects.zip" in the same
                // directory. The DTO returns that name without the extension.
                await m_archiver.CompressDirectoryAsync(
                    Path.Combine(archiveDir, dbName),
                    Path.Combine(archiveDir, archiveName + ".zip"),
                    true,
                    SevenZipArchiver.SzOutArchiveFormat.Zip,
                    SevenZipArchiver.SzCompressionLevel.Normal,
                    null,
                    cancellationToken);

                return new GetSoftwareObjectDto
                {
                    archiveName = archiveName
                };
            }
            catch
            {
                // Every failure in the try block, including cancellation, is reported as this one
                // SoftException. The original exception is not attached.
                throw new SoftException("Ошибка загрузки программных объектов БД: " + dbName);
            }
        }

        /// <summary>
        /// Both paths are made absolute first, so ".." segments are resolved before comparing. The
        /// base gets exactly one trailing separator, so "/data/arch" does not accept
        /// "/data/archive/x". An empty base means the current directory, and case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? Directory.GetCurrentDirectory() : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Swaps a database key for a new one. The old entry is removed when a key is given, and
        /// the data source the model derives for the node is stored under a freshly created key.
        /// </summary>
        private async Task<string> PutDatabaseDataSourceToStorageAsync(SqlAdminParam node, string dataSourceKey)
        {
            var model = await GetModelAsync();

            if (!string.IsNullOrEmpty(dataSourceKey))
            {
                await SqlAdminDataSourceStorage.RemoveAsync(dataSourceKey);
            }
            dataSourceKey = CreateDataSourceKey();

            var databaseDataSource = model.GetDataSource(node.ToINode());
            await SqlAdminDataSourceStorage.PutAsync(dataSourceKey, databaseDataSource);

            return dataSourceKey;
        }

        /// <summary>
        /// Each public operation starts here, so DataSourceKey must be set before the call to pick
        /// the right source. A model the provider cannot resolve ends in AuthorizationException.
        /// </summary>
        private async Task<DbListModel> GetModelAsync()
        {
            var dataSource = await GetDataSource();
            m_dbListModel = m_modelProviderDbList.ResolveModel(dataSource);
            if (m_dbListModel == null)
            {
                throw new AuthorizationException(NO_ACCESS_EXCEPTION_MESSAGE);
            }

            // Replaces any previous Outcome on each call with one that only sets full access.
            // GetOutcomeAsync then decides whether the tree must be fetched again.
            m_dbListModel.Outcome = new DbTreeOutcome
            {
                DbAccess = DbAccessMask.Full,
            };

            m_dbListModel.MainDataSource = UserSession.MainDataSource;

            return m_dbListModel;
        }
    }
}
