using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.DbClient;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// The error logs of the model's database server (SQL Server: sp_enumerrorlogs, sp_readerrorlog)
    /// written as text files into a folder: ERRORLOG for the current log, ERRORLOG.n for archive n.
    /// </summary>
    public class ServerErrorLogModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public ServerErrorLogModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Writes the current log and every archived log of the server into the folder.
        /// </summary>
        public async Task GetAllErrorLogFilesAsync(string directory, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var logs = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text, "exec sp_enumerrorlogs", cancellationToken)
                .ConfigureAwait(false);
            Directory.CreateDirectory(directory);
            foreach (DataRow row in logs.Rows)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await WriteLogAsync(directory, Convert.ToInt32(row[0]), progress, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes the current log of the server into the folder.
        /// </summary>
        public async Task GetCurrentErrorLogAsync(string directory, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            Directory.CreateDirectory(directory);
            await WriteLogAsync(directory, 0, progress, cancellationToken).ConfigureAwait(false);
        }

        private async Task WriteLogAsync(string directory, int archive, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            var fileName = archive == 0 ? "ERRORLOG" : $"ERRORLOG.{archive}";
            progress?.Report(new ProgressInfo(fileName));
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var lines = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text, "exec sp_readerrorlog @archive", cancellationToken,
                dbAccess.CreateParameter("@archive", archive)).ConfigureAwait(false);
            var text = new StringBuilder();
            foreach (DataRow line in lines.Rows)
                text.AppendLine(string.Join("\t", line.ItemArray));
            await File.WriteAllTextAsync(Path.Combine(directory, fileName + ".txt"), text.ToString(), cancellationToken).ConfigureAwait(false);
        }
    }
}
