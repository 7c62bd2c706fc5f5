using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the update manager screen over the update tables of the application updater
    /// (dbo.appupdate_APP: the client applications and their versions, dbo.appupdate_APPFILES: the
    /// files of each, dbo.appupdate_DBSCRIPTS: the database update scripts).
    /// </summary>
    public class SvodUpdateManagerModel : BaseModel, IAsyncModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        public SvodUpdateManagerModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The update scripts (after <see cref="GetServerFilesAsync"/>).</summary>
        public DataTable ServerFiles { get; private set; }

        /// <summary>The client applications and their versions (after <see cref="LoadClientVersionsAsync"/>).</summary>
        public DataTable ClientVersions { get; private set; }

        /// <summary>The files of the chosen client version (after <see cref="GetClientFilesAsync(DataRow, CancellationToken)"/>).</summary>
        public DataTable ClientFiles { get; private set; }

        /// <summary>The rows of the document of changes, saved in the order of their ORDER column.</summary>
        public DataTable ChangesTable { get; private set; }

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }

        #region Server update scripts

        /// <summary>Loads the update scripts (the selected row is the list's current row; the list holds all scripts).</summary>
        public async Task GetServerFilesAsync(DataRow row, CancellationToken cancellationToken)
        {
            ServerFiles = await QueryAsync("select FULL_NAME, NAME, DATE, DESCRIPTION, MIN_DB_VERSION, MAX_DB_VERSION, AUTHOR, EXECUTED, ADMIN from dbo.appupdate_DBSCRIPTS order by DATE, NAME",
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>Writes the text of the script of <paramref name="row"/> (by FULL_NAME) to the file <paramref name="path"/>; false when there is no such script.</summary>
        public async Task<bool> DownloadServerFileAsync(DataRow row, string path, CancellationToken cancellationToken)
        {
            var table = await QueryAsync("select TEXT from dbo.appupdate_DBSCRIPTS where FULL_NAME = {0}", cancellationToken, row["FULL_NAME"]).ConfigureAwait(false);
            if (table.Rows.Count == 0 || table.Rows[0][0] is DBNull)
                return false;
            await File.WriteAllTextAsync(path, table.Rows[0][0].ToString(), cancellationToken).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Deletes the scripts <paramref name="rows"/> (by FULL_NAME) loaded before <paramref name="computerDateTime"/>;
        /// the message of what was deleted.
        /// </summary>
        public async Task<string> DeleteServerFilesRegionAsync(IEnumerable<DataRow> rows, DateTime computerDateTime, CancellationToken cancellationToken)
        {
            var deleted = new List<string>();
            foreach (var row in rows)
            {
                var count = await ExecuteAsync("delete from dbo.appupdate_DBSCRIPTS where FULL_NAME = {0} and DATE <= {1}", cancellationToken,
                    row["FULL_NAME"], computerDateTime).ConfigureAwait(false);
                if (count > 0)
                    deleted.Add(row["FULL_NAME"].ToString());
            }
            return deleted.Count == 0 ? "Скрипты не удалены" : "Удалены скрипты: " + string.Join(", ", deleted);
        }

        /// <summary>
        /// Adds the script files <paramref name="files"/> (paths) with the load date <paramref name="loadDate"/>;
        /// a script of the same name is replaced when <paramref name="replace"/> is set, else kept. The
        /// message of what was added.
        /// </summary>
        public async Task<string> AddServerFiles(object files, DateTime loadDate, object types, bool replace, CancellationToken cancellationToken)
        {
            var added = new List<string>();
            foreach (var file in (IEnumerable<string>)files)
            {
                var name = Path.GetFileName(file);
                var exists = (await QueryAsync("select FULL_NAME from dbo.appupdate_DBSCRIPTS where FULL_NAME = {0}", cancellationToken, name).ConfigureAwait(false)).Rows.Count > 0;
                if (exists && !replace)
                    continue;
                if (exists)
                    await ExecuteAsync("delete from dbo.appupdate_DBSCRIPTS where FULL_NAME = {0}", cancellationToken, name).ConfigureAwait(false);
                var text = await File.ReadAllTextAsync(file, cancellationToken).ConfigureAwait(false);
                await ExecuteAsync("insert into dbo.appupdate_DBSCRIPTS (FULL_NAME, NAME, DATE, TEXT, ENCODING, DESCRIPTION, AUTHOR, EXECUTED, ADMIN) values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, 0, 0)",
                    cancellationToken, name, Path.GetFileNameWithoutExtension(file), loadDate, text, "utf-8", types?.ToString() ?? string.Empty, Environment.UserName).ConfigureAwait(false);
                added.Add(name);
            }
            return added.Count == 0 ? string.Empty : "Добавлены скрипты: " + string.Join(", ", added);
        }

        /// <summary>The check of the scripts' database dialect before they go to the update.</summary>
        public Task<(int, string)> CheckUtInformixesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The rules of the check of the update scripts are not known.");
        }

        /// <summary>The move of the scripts to the update.</summary>
        public Task<bool> GoToUpdate(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The way the scripts are handed over to the update is not known.");
        }

        /// <summary>Clears the mark of the application update in progress (dbo.appupdate_APP.IS_UPDATING).</summary>
        public Task RemoveLockAsync(CancellationToken cancellationToken)
        {
            return ExecuteAsync("update dbo.appupdate_APP set IS_UPDATING = {0}", cancellationToken, 0);
        }

        #endregion

        #region Client versions

        /// <summary>Loads the client applications and their versions.</summary>
        public async Task LoadClientVersionsAsync(CancellationToken cancellationToken)
        {
            ClientVersions = await QueryAsync("select ID, NAME, VERSION, UPDATED, ADMIN from dbo.appupdate_APP order by NAME", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>Loads the files of the client version <paramref name="version"/> (its ID).</summary>
        public async Task GetClientFilesAsync(DataRow version, CancellationToken cancellationToken)
        {
            ClientFiles = await QueryAsync("select APP, NAME, SIZE, DATETIME, ATTRIBUTES, FILE_VERSION, CHECKSUM, IS_DIRECTORY from dbo.appupdate_APPFILES where APP = {0} order by NAME",
                cancellationToken, version["ID"]).ConfigureAwait(false);
        }

        /// <summary>Saves the client file <paramref name="file"/> (APP, NAME) to <paramref name="path"/>: 0 saved, -1 not found, -2 not saved.</summary>
        public async Task<int> GetClientFilesAsync(DataRow file, string path, CancellationToken cancellationToken)
        {
            var table = await QueryAsync("select CONTENTS from dbo.appupdate_APPFILES where APP = {0} and NAME = {1}", cancellationToken, file["APP"], file["NAME"]).ConfigureAwait(false);
            if (table.Rows.Count == 0 || table.Rows[0][0] is DBNull)
                return -1;
            try
            {
                await File.WriteAllBytesAsync(path, (byte[])table.Rows[0][0], cancellationToken).ConfigureAwait(false);
                return 0;
            }
            catch (IOException)
            {
                return -2;
            }
        }

        /// <summary>Saves every file of the client version <paramref name="version"/> under <paramref name="folder"/>: the number saved, -1 when it has none.</summary>
        public async Task<int> GetClientFilesFolderAsync(DataRow version, string folder, CancellationToken cancellationToken)
        {
            var table = await QueryAsync("select NAME, CONTENTS from dbo.appupdate_APPFILES where APP = {0} and IS_DIRECTORY = 0", cancellationToken, version["ID"]).ConfigureAwait(false);
            if (table.Rows.Count == 0)
                return -1;
            foreach (DataRow row in table.Rows)
            {
                var path = Path.Combine(folder, row["NAME"].ToString());
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                await File.WriteAllBytesAsync(path, row["CONTENTS"] as byte[] ?? Array.Empty<byte>(), cancellationToken).ConfigureAwait(false);
            }
            return table.Rows.Count;
        }

        /// <summary>The check of the client files against their checksums.</summary>
        public Task<bool> CheckClientFilesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The checksum the updater stores for the client files is not known.");
        }

        /// <summary>Adds the files <paramref name="files"/> (paths) to the client version <paramref name="app"/> under their names.</summary>
        public async Task AddClientFilesAsync(int app, IEnumerable<string> files, CancellationToken cancellationToken)
        {
            foreach (var file in files)
                await AddClientFileAsync(app, Path.GetFileName(file), file, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>Adds the files of <paramref name="folder"/> and its subfolders to the client version <paramref name="app"/> under their relative names; the number added.</summary>
        public async Task<int> AddClientFilesFromFolder(string folder, int app, CancellationToken cancellationToken)
        {
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            foreach (var file in files)
                await AddClientFileAsync(app, Path.GetRelativePath(folder, file), file, cancellationToken).ConfigureAwait(false);
            return files.Length;
        }

        private async Task AddClientFileAsync(int app, string name, string file, CancellationToken cancellationToken)
        {
            var info = new FileInfo(file);
            var contents = await File.ReadAllBytesAsync(file, cancellationToken).ConfigureAwait(false);
            await ExecuteAsync("delete from dbo.appupdate_APPFILES where APP = {0} and NAME = {1}", cancellationToken, app, name).ConfigureAwait(false);
            await ExecuteAsync("insert into dbo.appupdate_APPFILES (APP, NAME, SIZE, DATETIME, ATTRIBUTES, IS_DIRECTORY, CONTENTS) values ({0}, {1}, {2}, {3}, {4}, 0, {5})",
                cancellationToken, app, name, info.Length, info.LastWriteTime, (int)info.Attributes, contents).ConfigureAwait(false);
        }

        #endregion

        #region Document of changes

        /// <summary>Builds the document of changes of the update.</summary>
        public Task FillChangesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The contents of the document of changes of an update are not known.");
        }

        /// <summary>Saves one row of the document of changes.</summary>
        public Task<bool> SaveItemAsync(DataRow item, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The contents of the document of changes of an update are not known.");
        }

        /// <summary>What follows the saving of the document of changes.</summary>
        public Task AfterSaveItemsAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The contents of the document of changes of an update are not known.");
        }

        #endregion

        private async Task<DataTable> QueryAsync(string sql, CancellationToken cancellationToken, params object[] values)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var parameters = Parameters(dbAccess, values);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                string.Format(sql, parameters.Select(p => (object)dbAccess.GetParameterPlaceholder(p.ParameterName)).ToArray()), 0, cancellationToken, parameters).ConfigureAwait(false);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        private async Task<int> ExecuteAsync(string sql, CancellationToken cancellationToken, params object[] values)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var parameters = Parameters(dbAccess, values);
            return await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text,
                string.Format(sql, parameters.Select(p => (object)dbAccess.GetParameterPlaceholder(p.ParameterName)).ToArray()), cancellationToken, parameters).ConfigureAwait(false);
        }

        private static DbParameter[] Parameters(Allabex.DbClient.DbAccess dbAccess, object[] values)
        {
            return values.Select((value, i) => dbAccess.CreateParameter("p" + i, value ?? DBNull.Value)).ToArray();
        }
    }
}
