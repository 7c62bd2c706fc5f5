using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.AppUpdate;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the administrator's update of the application (by hand or as the server job):
    /// connects to the update service, checks for and downloads the updates, installs their scripts
    /// into the database and uploads the client into it. The update tables are those of the
    /// application updater (dbo.appupdate_APP, dbo.appupdate_DBSCRIPTS).
    /// </summary>
    public class SvodAdmUpdateModel : BaseModel, IAsyncModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        public SvodAdmUpdateModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        /// <summary>
        /// The log of the desktop application's updater: update.log in the Update folder of the
        /// application's data folder (its working folder).
        /// </summary>
        public static string GetDefaultLogFilePath(Allabex.Core.IAppEnvironment appEnvironment)
        {
            return System.IO.Path.Combine(appEnvironment.AppDataPath, "Update", "update.log");
        }

        public SvodUpdaterIdentifier OutcomeIdentifier { get; private set; }

        IOutcomeIdentifier IAsyncModel.OutcomeIdentifier => OutcomeIdentifier;

        /// <summary>The number of downloaded update scripts still to run (none before a download).</summary>
        public int ScriptsToExecuteCount { get; private set; }

        /// <summary>The scripts already run on the database (after <see cref="LoadExecutedScriptsAsync"/>).</summary>
        public DataTable ExecutedScripts { get; private set; }

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (outcomeIdentifier != null)
                OutcomeIdentifier = (SvodUpdaterIdentifier)outcomeIdentifier;
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }

        /// <summary>Prepares a new update run: no scripts downloaded yet.</summary>
        public Task BuildAsync(IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            ScriptsToExecuteCount = 0;
            return Task.CompletedTask;
        }

        public Task<UpdateOperationResult<SvodConnectResultCode>> ConnectToServerAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The protocol of the application's update service is not known.");
        }

        public Task<UpdateOperationResult<SvodCheckUpdatesResultCode>> CheckUpdatesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The protocol of the application's update service is not known.");
        }

        public Task<UpdateOperationResult<SvodDownloadResultCode>> DownloadUpdatesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The protocol of the application's update service is not known.");
        }

        public Task<UpdateOperationResult<SvodUpdateDbResultCode>> UpdateDbAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The form of the downloaded update packages is not known.");
        }

        public Task<UpdateOperationResult<SvodUploadResultCode>> UploadToDbAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The form of the downloaded update packages is not known.");
        }

        /// <summary>Loads the update scripts already run on the database (dbo.appupdate_DBSCRIPTS, EXECUTED = 1).</summary>
        public async Task LoadExecutedScriptsAsync(CancellationToken cancellationToken)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var executed = dbAccess.CreateParameter("executed", 1);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select FULL_NAME, NAME, DATE, DESCRIPTION, AUTHOR from dbo.appupdate_DBSCRIPTS where EXECUTED = " + dbAccess.GetParameterPlaceholder(executed.ParameterName) +
                " order by DATE, NAME", 0, cancellationToken, executed).ConfigureAwait(false);
            ExecutedScripts = data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        public Task SaveLastPrintedScriptsAsync(bool value, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("What marks the printed scripts is not known.");
        }

        public Task LoadScriptProtocolAsync(int first, int second, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("Where the protocol of a script's run is kept is not known.");
        }

        /// <summary>Clears the mark of the application update in progress (dbo.appupdate_APP.IS_UPDATING).</summary>
        public async Task RemoveLockAsync(CancellationToken cancellationToken)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var updating = dbAccess.CreateParameter("updating", 0);
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "update dbo.appupdate_APP set IS_UPDATING = " + dbAccess.GetParameterPlaceholder(updating.ParameterName), cancellationToken, updating).ConfigureAwait(false);
        }
    }
}
