/*
 * Builds downloadable zip archives of the SQL server error logs for the session's data source.
 * Each public method creates a GUID-named directory path, has the error log model write log files
 * into it, compresses that directory through the shared 7-Zip archiver and returns only the GUID,
 * from which the caller locates the archive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Archiver;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.DbAdmin.DomainModels;
using Allabex.WebNext.Core;
using Allabex.WebNext.DbAdmin.Dto;

namespace Allabex.WebNext.DbAdmin.Models
{
    public class ServerErrorLogInnerModel: SqlAdminInnerModel
    {
        private readonly SevenZipArchiver m_archiver;
        private readonly ServerErrorLogModel m_serverErrorLogModel;

        /// <summary>
        /// The base constructor runs first and throws unless the session is authorized and a system
        /// administrator, so the error log model is resolved only after that check passes; it is
        /// bound to the session data source as it stands at construction.
        /// </summary>
        public ServerErrorLogInnerModel(ModelProvider<ServerErrorLogModel> modelProviderServerErrorLog, IUserSessionAccessor userSessionAccessor, SqlAdminDataSourceStorage sqlAdminDataSourceStorage,SevenZipArchiver archiver)            : base(userSessionAccessor, sqlAdminDataSourceStorage)
        {
            m_archiver = archiver;
            m_serverErrorLogModel= modelProviderServerErrorLog.ResolveModel(UserSession.DataSource);
        }

        /// <summary>
        /// Progress reports the copying of log files and eventHandler reports the compression;
        /// cancellation reaches both steps, and if either step throws, no DTO is returned.
        /// </summary>
        public async Task<GetErrorLogDto> CreateAllErrorLogsArchive(IProgress<ProgressInfo> progress = null,EventHandler<ProgressEventArgs> eventHandler=null, CancellationToken cancellationToken = default)
        {
            var archiveName = Guid.NewGuid().ToString();
            var archiveDir = SqlAdminPathProvider.DbListServerErrorLogArchFilePathPhis(UserSession, archiveName);
            await m_serverErrorLogModel.GetAllErrorLogFilesAsync(archiveDir, progress, cancellationToken);
            
            // The archive file path is derived from the directory path itself, not from the GUID
            // alone.
            await CompressDir(archiveDir,SqlAdminPathProvider.ErrorLogArchiveFilePath(UserSession, archiveDir),
                eventHandler, cancellationToken);
            
            return new GetErrorLogDto { archiveName = archiveName };
            
        }
        /// <summary>
        /// Same sequence as CreateAllErrorLogsArchive, but the model writes only the current error
        /// log into the directory.
        /// </summary>
        public async Task<GetErrorLogDto> CreateCurrentErrorLog(IProgress<ProgressInfo> progress = null, EventHandler<ProgressEventArgs> eventHandler=null,CancellationToken cancellationToken = default)
        {
            var archiveName = Guid.NewGuid().ToString();
            var archiveDir = SqlAdminPathProvider.DbListServerErrorLogArchFilePathPhis(UserSession, archiveName);
            await m_serverErrorLogModel.GetCurrentErrorLogAsync(archiveDir, progress, cancellationToken);
            
            await CompressDir(archiveDir,SqlAdminPathProvider.ErrorLogArchiveFilePath(UserSession, archiveDir),
                eventHandler, cancellationToken);
            
            return new GetErrorLogDto { archiveName = archiveName };
        }

        private async Task CompressDir(string arcDir, string arcName, EventHandler<ProgressEventArgs> eventHandler=null, CancellationToken cancellationToken = default)
        {
            await m_archiver.CompressDirectoryAsync(arcDir, arcName,
                true, SevenZipArchiver.SzOutArchiveFormat.Zip,  SevenZipArchiver.SzCompressionLevel.Normal, eventHandler, cancellationToken);
        }
    }
}
