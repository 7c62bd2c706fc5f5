using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using Allabex.DbClient;
using Allabex.SetupSrv.ApiClient.Interfaces;
using Allabex.SetupSrv.ApiClient.Properties;
using Allabex.SetupSrv.DbUpdate.Lib.Interfaces;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;
using Microsoft.Extensions.Options;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.SetupSrv.DbUpdate.Lib.Services;

/// <summary>
/// Carries no per-run state of its own apart from the injected factories and settings; everything
/// that belongs to one run lives in the UpdateTask passed into each method.
/// </summary>
public class DbUpdateManager : IDbUpdateManager
{
    /// <summary>
    /// Static, so shared by every DbUpdateManager in the process. ExecuteUpdateAsync adds a task
    /// under its UniqueName; TryAdd keeps the first task stored under a name, so a second task with
    /// the same name is not reachable through GetStatusMessageAsync or AnswerQuery.
    /// </summary>
    private static readonly ConcurrentDictionary<string, UpdateTask> TasksCache = new();
    /// <summary>
    /// Used as a lock per local file path: the key is the full path and the value is the owning
    /// task's UniqueName. A downloader loops on TryAdd until it owns the key and removes it in a
    /// finally block, so two tasks never write the same file at once.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> LoadingCache = new();

    /// <summary>
    /// Called at the start of each operation to get an IDbCommands for the connection's
    /// DataSourceType; event subscriptions such as LogWriteEvent are made on the instance returned
    /// by that call.
    /// </summary>
    private readonly Func<DataSourceTypes, IDbCommands> _dbAccessFactory;
    /// <summary>
    /// Takes the service URL; GetSetupSrvApiClient always passes the configured Url, so every
    /// remote call in this class goes to one service.
    /// </summary>
    private readonly Func<string, ISetupSrvApiClient> _srvUpdateApiClientFactory;

    /// <summary>
    /// Read once from IOptions.Value in the constructor; its Url is used for every service call and
    /// is logged at the start of each update run.
    /// </summary>
    private readonly UpdateDatabaseSettings _mSettings;

    public DbUpdateManager(Func<DataSourceTypes, IDbCommands> dbAccessFactory,
        Func<string, ISetupSrvApiClient> srvUpdateApiClientFactory, IOptions<UpdateDatabaseSettings> options)
    {
        _dbAccessFactory = dbAccessFactory;
        _srvUpdateApiClientFactory = srvUpdateApiClientFactory;
        _mSettings = options.Value;
    }

    /// <summary>
    /// Builds a service client through the factory on every call rather than keeping one, so each
    /// remote request goes through the factory again.
    /// </summary>
    private ISetupSrvApiClient GetSetupSrvApiClient()
    {
        return _srvUpdateApiClientFactory(_mSettings.Url);
    }

    /// <summary>
    /// Tests that the DBMS server can be reached by opening and closing a connection to its master
    /// database. It returns true on success and otherwise throws, wrapping the original exception,
    /// so callers never receive false.
    /// </summary>
    public async Task<bool> CheckDbConnection(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
        try
        {
            var dbAccess = _dbAccessFactory(connectionSettings.DataSourceType);
            // Overwrites the caller's DataBase with the master database name and does not put it
            // back, so the caller's settings point at the master database afterwards.
            connectionSettings.DataBase = dbAccess.GetMasterDatabase();

            using var connection = await dbAccess.GetOpenConnectionAsync(connectionSettings, cancellationToken)
                .ConfigureAwait(false);
            connection.Close();
            return true;
        }
        catch (Exception e)
        {
            throw new Exception("Ошибка подключения к СУБД: $" + e.Message, e);
        }
    }

    /// <summary>
    /// Downloads one package file into loadPath and returns true only when the local file ends up
    /// matching the service hash. It returns false when the hash cannot be fetched, the download
    /// fails, or the downloaded file does not match; each case is logged to the task.
    /// </summary>
    private async Task<bool> LoadPackageFile(UpdateTask updateTask, string filename, string guid, string loadPath,
        string db, CancellationToken cancellationToken = default)
    {
        updateTask.LogWrite("Загрузка файла " + filename, true);
        string sHash;
        try
        {
            // The service hash is fetched before anything else because both the skip check and the
            // post-download check compare against it; without it nothing is downloaded.
            sHash = await GetSetupSrvApiClient().GetNewHash(guid, filename, db, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            updateTask.LogWrite("Не удалось получить хеш файла " + filename + ". " + e.Message, false);
            return false;
        }

        var fullName = Path.Combine(loadPath, filename);
        string fileHash;
        // An existing file is kept when its hash equals the service hash. If the local hash cannot
        // be computed, the && chain falls through and the file is downloaded again.
        if (File.Exists(fullName)
            && Utils.GetHashSha1(fullName, out fileHash)
            && fileHash == sHash)
        {
            updateTask.LogWrite("Загрузка файла пропущена " + filename + ". Файл присутствует.", false);
            return true;
        }

        // Waits until this task owns the path in LoadingCache, polling every 100 ms. The wait is
        // outside the try, so a cancelled token makes Task.Delay throw and the exception leaves
        // this method rather than returning false.
        while (!LoadingCache.TryAdd(fullName, updateTask.UniqueName))
        {
            await Task.Delay(100, cancellationToken).ConfigureAwait(false);
        }

        try
        {
            // The progress callback reports the download percentage into the task status; it
            // returns a completed task, so it never delays the transfer.
            await GetSetupSrvApiClient().GetNewFile(fullName, guid, filename, db, cancellationToken,
                    value =>
                    {
                        updateTask.SetStatus($"Загрузка файла {filename} {value}%");
                        return Task.CompletedTask;
                    })
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            updateTask.LogWrite("Не удалось загрузить файл " + fullName + ". " + e.Message, false);
            return false;
        }
        finally
        {
            // Releases the path whether the download succeeded or threw, so tasks waiting on the
            // same path can continue; a failed TryRemove only means the key was already gone and
            // is logged.
            if (!LoadingCache.TryRemove(fullName, out _))
                updateTask.LogWrite("Не удалось удалить запись из очереди загрузки " + fullName + ". " + updateTask.UniqueName, false);
        }

        string fHash;
        // Verifies the file just written. A mismatch returns false and leaves the downloaded file
        // on disk, where the next attempt will hash it again before deciding to download.
        if (!Utils.GetHashSha1(fullName, out fHash) ||
            fHash != sHash)
        {
            updateTask.LogWrite("Хеш файла на сервисе не совпадает с хешем загруженного " + fullName + ". " +
                                updateTask.UniqueName, false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Downloads every script of a package and then every description file into the package's load
    /// path, stopping at the first file that fails, and rewrites the package ini only when all
    /// files are present.
    /// </summary>
    private async Task<bool> LoadPackage(UpdateTask updateTask, UpdatePackage pack,
        CancellationToken cancellationToken = default)
    {
        // First() throws when the package has no version/build pair for the task's DbType, so this
        // log line requires at least one such pair.
        updateTask.LogWrite($"Загрузка пакета {pack.Title} ({pack.GetVerBuildByType_TVPair(updateTask.DbType).First()})", true);
        var ret = true;
        // Maps the package's DBMS name to the service code: "MSSQL" gives "0", "ORACLE" gives "1",
        // "POSTGRE" gives "2", and any other value, including different casing, leaves "-1".
        var db = "-1";
        if (pack.DbmsType == "MSSQL")
            db = "0";
        if (pack.DbmsType == "ORACLE")
            db = "1";
        if (pack.DbmsType == "POSTGRE")
            db = "2";

        // The load directory is created up front so LoadPackageFile can write directly to it.
        var loadPath = pack.GetLoadPath();
        if (!Directory.Exists(loadPath))
            Directory.CreateDirectory(loadPath);

        // Scripts are loaded in list order and the loop stops at the first failure; an empty
        // script list leaves ret true.
        foreach (var script in pack.Scripts)
        {
            ret = await LoadPackageFile(updateTask, script.FileName, pack.Guid, loadPath, db, cancellationToken)
                .ConfigureAwait(false);
            if (!ret)
                break;
        }

        // Description files are only attempted when all scripts were loaded, so a failed script
        // never leaves a half-populated set of description files downloaded after it.
        if (ret)
            foreach (var descFile in pack.DescriptionFiles)
            {
                ret = await LoadPackageFile(updateTask, descFile.FileName, pack.Guid, loadPath, db, cancellationToken)
                    .ConfigureAwait(false);
                if (!ret)
                    break;
            }

        // The ini is rewritten only after every file is in place, so a package whose download
        // failed keeps its previous ini.
        if (ret)
            pack.RewriteIni();
        
        return ret;
    }

    /// <summary>
    /// Builds the package list for a task, drops already installed patches, sorts by version and
    /// build, and sets or clears Checked flags from the task's PackGuids. Returns an array copy of
    /// the final list.
    /// </summary>
    public async Task<UpdatePackage[]> GetPackageListAsync(UpdateTask updateTask, bool packChecked = false, CancellationToken cancellationToken = default)
    {
        // Online tasks ask the service; offline tasks scan setupsrv.ini files on this machine.
        var packages = updateTask.Online
            ? await GetPackageListService(updateTask, cancellationToken).ConfigureAwait(false)
            : await GetPackageListLocal(updateTask).ConfigureAwait(false);

        // Installed packages are only filtered out for patch listings against a named database;
        // update, addon and export lists are returned whole.
        if (!string.IsNullOrEmpty(updateTask.ConnectionSettings.DataBase) &&
            updateTask.PackageType == UpdatePackage.PackageTypeEnum.Patch)
        {
            var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
            using (var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                       .ConfigureAwait(false))
            {
                // Filtering needs the database's update-tracking structure; if IsSysUpdateAsync
                // reports it absent, every patch stays in the list.
                if (await dbAccess.IsSysUpdateAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false))
                {
                    // A manual index is used because packages are removed while looping: the index
                    // advances only when nothing was removed. Example: [A, B, C] with A installed
                    // removes A and keeps i at 0, which now points at B.
                    var i = 0;
                    while (i < packages.Count)
                    {
                        var vpack = packages[i];
                        var installed = true;
                        // A package counts as installed only when every script other than
                        // condition and check scripts reports ScriptInstalled; a package with no
                        // other scripts counts as installed and is removed.
                        foreach (var script in vpack.Scripts)
                        {
                            if (script.ScriptType != UpdateScript.ScriptTypes.ConditionScript &&
                                script.ScriptType != UpdateScript.ScriptTypes.CheckScript)
                            {
                                var scriptStatus = await dbAccess.GetScriptStatusAsync(updateTask.ConnectionSettings,
                                    connection, script, vpack, cancellationToken).ConfigureAwait(false);
                                if (scriptStatus != UpdateScript.ScriptStatus.ScriptInstalled)
                                {
                                    installed = false;
                                    break;
                                }
                            }
                        }

                        // Removal by reference is safe here because vpack is the element at index
                        // i.
                        if (installed)
                            packages.Remove(vpack);
                        else
                            i++;
                    }
                }

                connection.Close();
            }
        }

        // Sorting happens before the Checked flags are set, so the returned array is ordered by
        // version then build, which ExecuteUpdateAsync relies on when it takes Last() as the
        // target version.
        SortPackages(packages, updateTask.DbType);
        if (packChecked)
        {
            // Download mode, patches and addons allow many selections: every package whose Guid
            // appears in PackGuids is checked, using an exact, case-sensitive match.
            if (updateTask.Operation == UpdateTask.TaskOperationEnum.DownloadMode ||
                updateTask.PackageType == UpdatePackage.PackageTypeEnum.Patch ||
                updateTask.PackageType == UpdatePackage.PackageTypeEnum.Addon)
            {
                foreach (var pack in packages.Where(pack => updateTask.PackGuids.Contains(pack.Guid)))
                {
                    pack.Checked = true;
                }
            }
            else if (updateTask.PackageType == UpdatePackage.PackageTypeEnum.Update &&
                     updateTask.PackGuids.Length > 0)
            {
                // For update packages only the first entry of PackGuids is used, compared
                // case-insensitively; an empty first entry checks nothing. CheckParent is then
                // called on each match.
                foreach (var pack in packages.Where(pack => !string.IsNullOrEmpty(updateTask.PackGuids.First()) &&
                                                            string.Equals(pack.Guid, updateTask.PackGuids.First(),
                                                                StringComparison.CurrentCultureIgnoreCase)))
                {
                    pack.Checked = true;
                    pack.CheckParent();
                }
            }
        }
        else
        {
            // With packChecked false the same GUIDs are unchecked instead: outside download mode
            // only the first GUID is matched and CheckParent is called, in download mode every
            // listed GUID is matched.
            if (updateTask.Operation != UpdateTask.TaskOperationEnum.DownloadMode)
            {
                // The Length check guards First(), which would throw on an empty PackGuids array.
                if (updateTask.PackGuids.Length > 0)
                    foreach (var pack in packages.Where(pack =>
                                 string.Equals(pack.Guid, updateTask.PackGuids.First(),
                                     StringComparison.InvariantCultureIgnoreCase)))
                    {
                        pack.Checked = false;
                        pack.CheckParent();
                    }
            }
            else
            {
                // Download mode clears every package named in PackGuids with an exact,
                // case-sensitive match and does not call CheckParent.
                foreach (var pack in packages.Where(pack => updateTask.PackGuids.Contains(pack.Guid)))
                {
                    pack.Checked = false;
                }
            }
        }

        return packages.ToArray();
    }

    /// <summary>
    /// Fetches the package list from the service, filling DbVersion and DbBuild for installs when
    /// they are empty, and parses the reply into packages. Any failure is logged and yields an
    /// empty list.
    /// </summary>
    private async Task<List<UpdatePackage>> GetPackageListService(UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        updateTask.LogWrite("Получение списка пакетов с сервиса.", true);
        // The service DBMS code is 2 for Postgre and 0 for every other data source type.
        var dbms = updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.Postgre ? 2 : 0;
        try
        {
            // For installs the service supplies the minimum installable "version:build". Example:
            // "5.1:120" gives DbVersion "5.1" and DbBuild "120"; a reply without ':' puts the
            // whole text into both. The call is made even when DbVersion is already set, but the
            // value is then ignored.
            if (updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode)
            {
                var minBuildOnline = (await GetMinInstallVersionBuildOnlineAsync(updateTask.DbType, dbms, cancellationToken).ConfigureAwait(false))
                    .Split(':');
                if (string.IsNullOrEmpty(updateTask.DbVersion))
                {
                    updateTask.DbVersion = minBuildOnline.First();
                    updateTask.DbBuild = minBuildOnline.Last();
                }
            }

            // PackageType is sent as its integer value, and empty version or build is sent as an
            // empty string.
            var data = await GetSetupSrvApiClient().GetPackageList(updateTask.DbType, dbms, (int)updateTask.PackageType,
                    !string.IsNullOrEmpty(updateTask.DbVersion) ? updateTask.DbVersion : "",
                    !string.IsNullOrEmpty(updateTask.DbBuild) ? updateTask.DbBuild : "", cancellationToken)
                .ConfigureAwait(false);

            // The reply is decoded with the Windows-1251 code page and cut at any of four control
            // characters; after empty pieces are dropped, each remaining piece is one package's
            // data for InitializePackages.
            char[] splitMetadata = { '\x01', '\x05', '\x03', '\x07' };
            var fSpData = Encoding.GetEncoding(1251).GetString(data).Split(splitMetadata);
            fSpData = fSpData.Where(x => !string.IsNullOrEmpty(x)).ToArray();

            // files is false, so packages are built from the service data rather than from local
            // ini files, and patch script hashes are fetched online.
            var packages = (await InitializePackages(updateTask, fSpData, false, cancellationToken).ConfigureAwait(false)).ToList();
            return packages;
        }
        catch (Exception e)
        {
            // Failures of the minimum-version call, the list call or parsing all end here, so
            // callers see an empty list and learn of the error only from the task log.
            updateTask.LogWrite("Не удалось получить список пакетов с сервиса. " + e.Message, false);
        }

        return new List<UpdatePackage>();
    }

    /// <summary>
    /// Returns the service's "version:build" text unchanged; exceptions propagate to the caller,
    /// which in GetPackageListService is caught and logged.
    /// </summary>
    private async Task<string> GetMinInstallVersionBuildOnlineAsync(int dbType, int dbms, CancellationToken cancellationToken)
    {
        var content = string.Empty;

        content = await GetSetupSrvApiClient()
            .GetMinInstallVersionBuild(dbType, dbms, cancellationToken).ConfigureAwait(false);
        return content;
    }

    /// <summary>
    /// Lists the complexes that can be installed. Online it parses one DatabaseItem per service
    /// line; offline it keeps, from the local update packages, only the newest dependency-free
    /// package per type and emits one item per type/version pair.
    /// </summary>
    public async Task<List<DatabaseItem>> GetComplexListAsync(DataSourceTypes dbmsType, bool online = true, CancellationToken cancellationToken = default)
    {
        var dbms = dbmsType == DataSourceTypes.Postgre ? 2 : 0;
        var complexes = new List<DatabaseItem>();
        if (online)
        {
            try
            {
                var data = await GetSetupSrvApiClient().GetComplexList(dbms, cancellationToken).ConfigureAwait(false);
                // Splitting on both CR and LF handles either line ending; the empty pieces that a
                // CRLF pair leaves behind are dropped.
                char[] splitMetadata = { '\x0A', '\x0D' };
                var complex = Encoding.GetEncoding(1251).GetString(data).Split(splitMetadata).Where(x => !string.IsNullOrEmpty(x))
                    .ToArray();
                foreach (var complexItem in complex)
                {
                    complexes.Add(DatabaseItem.InitializeFromData(complexItem, dbms));
                }
            }
            catch (Exception e)
            {
                // A failure becomes a single item with LastError set instead of an exception, so
                // callers always receive a list.
                var err = new DatabaseItem
                {
                    LastError = "Не удалось получить список пакетов с свериса. " + e.Message,
                    Title = "Не определено"
                };
                complexes.Add(err);
            }
        }
        else
        {
            // A throwaway task is built for the local scan. InstallMode with PackageType Update
            // keeps InitializePackages from dropping dependency-free packages, which it does only
            // in UpdateMode, and WriteToLog is false.
            var updateTask = new UpdateTask
            {
                ConnectionSettings = new ConnectionSettings { DataSourceType = dbmsType },
                Operation = UpdateTask.TaskOperationEnum.InstallMode,
                PackageType = UpdatePackage.PackageTypeEnum.Update,
                WriteToLog = false
            };
            var filteredPacks = new List<UpdatePackage>();
            // SearchPackages deletes package folders whose ini is older than a year, so listing
            // complexes offline can remove files from disk.
            var searchPackages = SearchPackages(updateTask);
            var packages = await InitializePackages(updateTask, searchPackages, true, cancellationToken).ConfigureAwait(false);
            foreach (var pack in packages)
            {
                // Data source types other than Postgre are matched against the "MSSQL" DBMS name;
                // the comparison with pack.DbmsType ignores case.
                var dbmsName = "MSSQL";
                if (dbmsType == DataSourceTypes.Postgre)
                    dbmsName = "Postgre";
                // Only base install packages qualify: matching DBMS, update type, no dependencies,
                // and loaded without error.
                if (string.Compare(pack.DbmsType, dbmsName, StringComparison.InvariantCultureIgnoreCase) == 0
                    && pack.PackageType == UpdatePackage.PackageTypeEnum.Update
                    && pack.DependencePairList.Count == 0
                    && pack.NoError)
                {
                    // isReal records whether the candidate survives comparison with every kept
                    // package; removals go to packsCopy so filteredPacks is not changed while it
                    // is being enumerated.
                    var isReal = true;
                    var packsCopy = filteredPacks.ToList();
                    foreach (var fPack in filteredPacks)
                    {
                        // For each kept package, only the first of its pairs whose type also
                        // appears in the candidate is compared. If the kept one is older it is
                        // dropped; otherwise the candidate is rejected. Example: kept 2.0 build 10
                        // and candidate 2.0 build 12 drops the kept one and adds the candidate;
                        // equal version and build rejects the candidate.
                        foreach (var fPair in fPack.TypeVerPairList)
                        {
                            var compared = false;
                            foreach (var pair in pack.TypeVerPairList
                                         .Where(pair => fPair.Type == pair.Type))
                            {
                                // Versions are compared first and builds only when versions are
                                // equal, mirroring SortComparePackages.
                                if (Utils.CompareVersions(fPair.Version, pair.Version) < 0 ||
                                    (Utils.CompareVersions(fPair.Version, pair.Version) == 0
                                     && Utils.CompareNumericStrings(fPack.Build, pack.Build) < 0))
                                {
                                    if (filteredPacks.Contains(fPack))
                                        packsCopy.Remove(fPack);
                                }
                                else
                                {
                                    isReal = false;
                                }

                                compared = true;
                                break;
                            }

                            if (compared)
                                break;
                        }
                    }

                    // The copy replaces the list after all kept packages have been compared, and
                    // the candidate is appended only when no kept package rejected it.
                    filteredPacks = packsCopy.ToList();
                    if (isReal)
                    {
                        filteredPacks = filteredPacks.Append(pack).ToList();
                    }
                }
            }
            // One DatabaseItem is produced per type/version pair, so a package covering three
            // types yields three items with the same title.
            foreach (var filteredPack in filteredPacks)
            {
                foreach (var pair in filteredPack.TypeVerPairList)
                {
                    var complexItem = new DatabaseItem
                    {
                        Title = filteredPack.Title,
                        DbType = pair.Type,
                        Entity = DatabaseItem.DBEntity.Complex,
                        PSource = DatabaseItem.PackageSource.Pc,
                        Defined = true
                    };
                    complexes = complexes.Append(complexItem).ToList();
                }
            }
        }

        return complexes;
    }

    /// <summary>
    /// Finds packages on this machine and keeps those that fit the task's package type, DBMS and
    /// database version. For installs it first fills DbVersion and DbBuild from the lowest local
    /// base package when they are empty.
    /// </summary>
    private async Task<List<UpdatePackage>> GetPackageListLocal(UpdateTask updateTask)
    {
        updateTask.LogWrite("Поиск пакетов на машине.", true);
        var filteredPacks = new List<UpdatePackage>();
        var searchPackages = SearchPackages(updateTask);
        // files is true, so packages come from the local ini files found by SearchPackages; no
        // cancellation token is available here.
        var packages = (await InitializePackages(updateTask, searchPackages, true, default).ConfigureAwait(false)).ToArray();

        // Example: local base packages at 2.5 and 3.0 make GetMinInstallVersionBuildOffline return
        // "2.5:" plus a build, which fills the empty DbVersion and DbBuild.
        if (updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode)
        {
            var local = GetMinInstallVersionBuildOffline(updateTask, packages).Split(':');
            if (string.IsNullOrEmpty(updateTask.DbVersion))
            {
                updateTask.DbVersion = local.First();
                updateTask.DbBuild = local.Last();
            }
        }

        // The switch is on the task's PackageType, so every package takes the same branch; for
        // Export tasks hasMigration is reassigned for each package and reflects the current one.
        var hasMigration = false;
        foreach (var pack in packages)
        {
            switch (updateTask.PackageType)
            {
                case UpdatePackage.PackageTypeEnum.Update:
                {
                    // Update packages are kept when they match DBMS and type and CompareVersion is
                    // positive, or zero for a dependency-free package; the continue skips the
                    // common check below.
                    var compare = pack.CompareVersion(updateTask.DbType, updateTask.DbVersion, updateTask.DbBuild);
                    if (string.Compare(pack.DbmsType, updateTask.DbmsTypeName, StringComparison.InvariantCultureIgnoreCase) == 0
                        && pack.PackageType == updateTask.PackageType
                        && (compare > 0 || (compare == 0 && pack.DependencePairList.Count == 0)))
                    {
                        filteredPacks = filteredPacks.Append(pack).ToList();
                    }

                    continue;
                }
                case UpdatePackage.PackageTypeEnum.Export:
                    hasMigration = !string.IsNullOrEmpty(pack.MigrationPath);
                    break;
                case UpdatePackage.PackageTypeEnum.Patch:
                case UpdatePackage.PackageTypeEnum.Addon:
                    break;
                // Any other task package type returns an empty list, because every package hits
                // continue.
                default:
                    continue;
            }

            // Export, patch and addon packages must match the DBMS name, ignoring case, and the
            // task's package type exactly.
            if (string.Compare(pack.DbmsType, updateTask.DbmsTypeName, StringComparison.InvariantCultureIgnoreCase) == 0
                && pack.PackageType == updateTask.PackageType)
            {
                // These are element matches in string arrays, not substring tests: a package is
                // kept when its version list for DbType has "*", or its version/build list has the
                // bare version or "version:build". Example: database 4.1 build 7 matches a patch
                // listing "4.1:7" or "4.1", and any patch listing "*".
                if ((pack.GetVerByType_TVPair(updateTask.DbType).Contains("*") 
                     || pack.GetVerBuildByType_TVPair(updateTask.DbType).Contains(updateTask.DbVersion)
                     || pack.GetVerBuildByType_TVPair(updateTask.DbType).Contains(updateTask.DbVersion + ":" + updateTask.DbBuild)))
                {
                    // Export packages that carry a MigrationPath are left out; kept packages have
                    // FloatError cleared.
                    if (!hasMigration)
                    {
                        pack.FloatError = false;
                        filteredPacks = filteredPacks.Append(pack).ToList();
                    }                    
                }
            }
        }

        return filteredPacks;
    }

    /// <summary>
    /// Builds packages from raw data (service text or local ini paths, depending on files), drops
    /// ones that failed to load, fetches patch script hashes when online, filters update chains,
    /// and resolves dependencies with CompareDependence.
    /// </summary>
    private async Task<UpdatePackage[]> InitializePackages(UpdateTask updateTask, IEnumerable<string> packageDataList,
        bool files = false, CancellationToken cancellationToken = default)
    {
        var tasks = new List<Task<UpdatePackage>>();

        foreach (var packData in packageDataList)
        {
            // Entries that are empty after trimming are skipped; Trim requires every entry to be
            // non-null.
            if (!string.IsNullOrEmpty(packData.Trim()))
                tasks.Add(UpdatePackage.InitPackage(packData, files));
        }

        // All packages are built concurrently; if any InitPackage task throws, the await throws
        // and no package is returned.
        var packages = await Task.WhenAll(tasks).ConfigureAwait(false);

        // Packages that reported an error while loading are dropped before any further step sees
        // them.
        packages = packages.Where(p => p.NoError).ToArray();
        // Script hashes are only fetched for service-sourced patch packages, one request per
        // script in sequence; a failed request is logged and leaves that script's ScriptHash as it
        // was.
        if (updateTask.Online && !files)
        {
            foreach (var pack in packages)
            {
                if (pack.PackageType == UpdatePackage.PackageTypeEnum.Patch)
                    foreach (var script in pack.Scripts)
                    {
                        try
                        {
                            // The DBMS code depends on the enum's numeric value: any
                            // DataSourceType above zero sends "2", otherwise "0".
                            script.ScriptHash = await GetSetupSrvApiClient().GetNewHash(pack.Guid, script.FileName,
                                updateTask.ConnectionSettings.DataSourceType > 0 ? "2" : "0", cancellationToken).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            updateTask.LogWrite($"Не удалось получить хеш скрипта {pack.Title}, {script.FileName}. {e.Message}", false);
                        }
                    }
            }
        }

        // Updating an existing database keeps only packages that depend on an earlier version,
        // dropping full base installers.
        if (updateTask.Operation == UpdateTask.TaskOperationEnum.UpdateMode &&
            updateTask.PackageType == UpdatePackage.PackageTypeEnum.Update)
            packages = packages.Where(p => p.DependencePairList.Count > 0).ToArray();

        // Dependencies are resolved against the final filtered set, so packages removed above are
        // not candidates.
        UpdatePackage.CompareDependence(packages, updateTask, true);
        return packages;
    }

    /// <summary>
    /// Orders by the precomputed CalcVersion and, for equal versions, by Build compared as numbers
    /// through Utils.CompareNumericStrings; SortPackages must set CalcVersion first.
    /// </summary>
    private static int SortComparePackages(UpdatePackage packv1, UpdatePackage packv2)
    {
        var t = Utils.CompareVersions(packv1.CalcVersion, packv2.CalcVersion);
        if (t == 0)
            t = Utils.CompareNumericStrings(packv1.Build, packv2.Build);
        return t;
    }

    /// <summary>
    /// Sets CalcVersion on each package for the given database type and sorts the list in place.
    /// </summary>
    private void SortPackages(List<UpdatePackage> packList, int dbType)
    {
        foreach (var pack in packList)
        {
            // For dbType 111, CalcVersion prefixes the first pair's type to its version. Example:
            // type 5 with version "1.2" gives "5.1.2", so packages group by type before version.
            if (dbType == 111)
            {
                var pType = pack.TypeVerPairList.First().Type;
                pack.CalcVersion = pType + "." + pack.GetVerByType_TVPair(pType).First();
            }
            else
            {
                // First() throws when a package has no version for dbType, so every listed package
                // must cover the task's type.
                pack.CalcVersion = pack.GetVerByType_TVPair(dbType).First();
            }
        }

        // List.Sort is not stable, so packages with equal version and build may come out in any
        // order.
        packList.Sort(SortComparePackages);
    }

    /// <summary>
    /// Recursively finds setupsrv.ini files under the relative "packages" folder, returning those
    /// created within the last year and deleting the folders of older ones.
    /// </summary>
    private string[] SearchPackages(UpdateTask updateTask)
    {
        var ret = Array.Empty<string>();
        // The path is relative, so it resolves against the process's current directory.
        var packagePath = @"packages";
        if (Directory.Exists(packagePath))
            foreach (var file in Directory.GetFiles(packagePath, "setupsrv.ini", SearchOption.AllDirectories))
            {
                var fileCreateTime = File.GetCreationTime(file);
                // Example: a file created thirteen months ago fails this test and its whole folder
                // is removed below.
                if (fileCreateTime > DateTime.Now.AddYears(-1))
                {
                    ret = ret.Append(file).ToArray();
                    continue;
                }

                // A null directory name or one without "packages" in its path, ignoring case, is
                // skipped rather than deleted.
                var oldDir = Path.GetDirectoryName(file);
                if (oldDir == null || !oldDir.ToLower().Contains(packagePath.ToLower()))
                    continue;
                updateTask.LogWrite("Удаление директории: " + oldDir, false);
                // The recursive delete removes every file in that folder, and any exception
                // propagates to the caller.
                Directory.Delete(oldDir, true);
            }

        return ret;
    }

    /// <summary>
    /// Wraps GetPackageListAsync into response objects with display titles and install flags, and
    /// takes DatabaseFiles from the selected base package.
    /// </summary>
    public async Task<PackageListResponse> GetPackageListJsonAsync(UpdateTask updateTask, bool packChecked = false,
        CancellationToken cancellationToken = default)
    {
        var packages = await GetPackageListAsync(updateTask, packChecked, cancellationToken).ConfigureAwait(false);
        var pList = new List<PackageResponse>();
        foreach (var pack in packages)
        {
            var title = pack.GetTitle(updateTask.ComplexName);
            // Addons and patches spanning several versions show only the build. Example: a patch
            // for "3.1" and "3.2" with build 44 gets ", (44)" appended; an update for "3.2" build
            // 44 gets ", 3.2 (44)".
            if (pack.GetVerByType_TVPair(updateTask.DbType).Length > 1 &&
                (pack.PackageType == UpdatePackage.PackageTypeEnum.Addon ||
                 pack.PackageType == UpdatePackage.PackageTypeEnum.Patch))
            {
                title += ", (" + pack.Build + ")";
            }
            else
            {
                title += ", " + pack.GetVerByType_TVPair(updateTask.DbType).First() +
                         " (" + pack.Build + ")";
            }

            // IsInstall marks dependency-free update or export packages, the ones that can create
            // a database from scratch.
            var p = new PackageResponse
            {
                Guid = pack.Guid,
                Title = title,
                Checked = pack.Checked,
                Error = !pack.NoError,
                ErrorMessage = pack.LastError,
                Httplink = "https://www.vendor.example/patch/searchresult.php?tag=" + pack.Guid + "&ao=1",
                IsInstall = pack.DependencePairList.Count == 0 &&
                            (pack.PackageType == UpdatePackage.PackageTypeEnum.Update ||
                             pack.PackageType == UpdatePackage.PackageTypeEnum.Export),
                BackupNeed = pack.BackupNeed
            };
            pList.Add(p);
        }

        var ret = new PackageListResponse();
        ret.Packages = pList;

        // If several checked base packages exist, the last in sorted order sets DatabaseFiles;
        // with none the response keeps its default.
        foreach (var pack in packages)
        {
            if (pack.Checked && pack.DependencePairList.Count == 0)
                ret.DatabaseFiles = pack.DatabaseFiles;
        }

        return ret;
    }

    /// <summary>
    /// Looks the task up by id and returns its log text, or a fixed not-found message; it never
    /// touches the database.
    /// </summary>
    public Task<string> GetStatusMessageAsync(string id, CancellationToken cancellationToken = default)
    {
        TasksCache.TryGetValue(id, out var updateTask);

        return Task.FromResult(updateTask == null ? "Id не найден" : updateTask.LogRead());
    }

    /// <summary>
    /// Stores the user's answer and selected index, then signals the task's WaitHandle so whatever
    /// waits on it can read the answer; an unknown id is ignored. There is nothing to await, so it
    /// completes synchronously.
    /// </summary>
    public async Task AnswerQuery(string id, int userAnswer, int userIndex)
    {
        if (!TasksCache.TryGetValue(id, out var updateTask)) return;
        updateTask.UserQuery.SetAnswer(userAnswer, userIndex);
        updateTask.WaitHandle.Set();
    }

    /// <summary>
    /// Used in download mode: fetches the XPKS file list for the DBMS and downloads each file whose
    /// local copy under packages/xpks plus the DBMS name is missing or has a different hash.
    /// </summary>
    private async Task<bool> LoadXpksFilesAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        updateTask.LogWrite("Получение списка XPKS файлов с сервиса.", true);
        List<string> xpksFileList;
        try
        {
            var data = await GetSetupSrvApiClient().GetXpksFileList(updateTask.DbmsTypeName, cancellationToken).ConfigureAwait(false);
            // Backslashes become forward slashes and the text is split on LF, so each entry is a
            // relative path usable in both the service request and the local path.
            xpksFileList = Encoding.GetEncoding(1251).GetString(data).Replace(@"\", "/")
                .Split('\n').Where(s => !string.IsNullOrEmpty(s)).ToList();
        }
        catch (Exception e)
        {
            updateTask.LogWrite("Не удалось получить список XPKS файлов с свериса. " + e.Message, false);
            return false;
        }

        foreach (var xFile in xpksFileList)
        {
            // This hash request is not inside a try, so a failed call throws out of the method; an
            // empty hash stops the whole loop with false.
            var serviceHash2 = await GetSetupSrvApiClient()
                .GetXpksHash(xFile, updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0, cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(serviceHash2))
            {
                updateTask.LogWrite("Файл XPKS на сервисе не найден. " + xFile, false);
                return false;
            }

            // Example: DbmsTypeName "Postgre" and entry "win/a.dll" give
            // "packages/xpksPostgre/win/a.dll".
            var scriptFullName = "packages/xpks" + updateTask.DbmsTypeName + "/" + xFile;
            var fileHash2 = "";
            // Downloads when the local hash cannot be computed or differs from the service hash;
            // unlike LoadPackageFile, the file is not hashed again after download.
            if (!Utils.GetHashSha1(scriptFullName, out fileHash2) || fileHash2 != serviceHash2)
            {
                while (!LoadingCache.TryAdd(scriptFullName, updateTask.UniqueName))
                {
                    await Task.Delay(100, cancellationToken).ConfigureAwait(false);
                }
                try
                {
                    await GetSetupSrvApiClient().LoadXpksFile(xFile,
                            updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0,
                            scriptFullName, cancellationToken,
                            value =>
                            {
                                updateTask.SetStatus($"Загрузка файла {xFile} {value}%");
                                return Task.CompletedTask;
                            })
                        .ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    updateTask.LogWrite("Не удалось загрузить XPKS файл " + scriptFullName + ". " + e.Message, false);
                    return false;
                }
                finally
                {
                    if (!LoadingCache.TryRemove(scriptFullName, out _))
                        updateTask.LogWrite("Не удалось удалить запись из очереди загрузки " + scriptFullName + ". " + updateTask.UniqueName, false);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the DBMS server's operating system name, or an empty string when the query fails; a
    /// failure to open the connection is not caught.
    /// </summary>
    public async Task<string> GetServerOsNameAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        var osName = "";
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);
        try
        {
            // Only the query is guarded, so query errors are logged while connection errors
            // propagate.
            osName = await dbAccess.GetServerOsNameAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            updateTask.LogWrite("Ошибка получения имени ОС сервера " + updateTask.ConnectionSettings.Server + ". " + e.Message,
                false);
        }

        connection.Close();
        return osName;
    }

    /// <summary>
    /// Brings XPKS libraries for the server's OS and platform up to date: downloads changed
    /// library, registration and wrapper files, then installs wrappers, unregisters and reinstalls
    /// libraries, and registers them on the server. A failure is turned into success when
    /// IsXpksStrictly reports the libraries are not strictly required.
    /// </summary>
    public async Task<bool> InstallXpksAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        var strictly = true;
        var ret = true;
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);

        // Platform and OS name are read from the server, and the OS name is upper-cased before
        // being used in paths.
        var platform = await dbAccess.GetDbmsPlatformAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
        var osName = await dbAccess.GetServerOsNameAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
        osName = osName.ToUpper();

        // Example with OS name LINUX and platform P: service path "xpks/LINUX/P", local
        // "packages/xpks" plus DbmsTypeName plus "/LINUX/P"; wrapper paths stop at the OS level.
        var serviceLibRegPath = "xpks";
        var localLibRegPath = "packages/" + serviceLibRegPath + updateTask.DbmsTypeName;

        var serviceXpksPath = Utils.NormalizeFilePath(serviceLibRegPath + "/" + osName + "/" + platform);
        var localXpksPath = Utils.NormalizeFilePath(localLibRegPath + "/" + osName + "/" + platform);

        var localWrapPath = localLibRegPath + "/" + osName;
        var serviceWrapPath = serviceLibRegPath + "/" + osName;
        var localXpksInfo = new List<string>();

        // When the normalised local path is empty, every download and install step is skipped,
        // RewriteIni still runs, and the method reports failure.
        if (string.IsNullOrEmpty(localXpksPath))
        {
            updateTask.LogWrite("Локальный путь до xpks библиотеки не определен.", false);
            ret = false;
        }
        else
        {
            updateTask.LogWrite("Локальный путь до xpks библиотек " + localXpksPath, false);

            try
            {
                // A missing or unreadable xpksinfo.ini is only logged and leaves localXpksInfo
                // empty; lines that are blank after trimming are dropped.
                var sr = new StreamReader(localXpksPath + "/xpksinfo.ini");
                var localData = await sr.ReadToEndAsync().ConfigureAwait(false);
                localXpksInfo = localData.Split('\n').Where(s => !string.IsNullOrEmpty(s.Trim())).ToList();
                sr.Close();
            }
            catch (Exception e)
            {
                updateTask.LogWrite("Проверка наличия xpksinfo.ini на ПК перед загрузкой. " + e.Message, false);
            }

            var xpksRemoteInfo = new List<string>();

            // Library files are only synchronised online; offline runs use whatever is already on
            // disk.
            if (updateTask.Online)
            {
                try
                {
                    var data = await GetSetupSrvApiClient().GetXpksRemoteInfo(serviceXpksPath,
                            updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0, cancellationToken)
                        .ConfigureAwait(false);
                    xpksRemoteInfo = data.Split('\n').Where(s => !string.IsNullOrEmpty(s.Trim())).ToList();
                }
                catch (Exception e)
                {
                    updateTask.LogWrite("Не удалось найти на сервисе данные о библиотеках. " + e.Message, false);
                }

                if (xpksRemoteInfo.Count > 0)
                {
                    // Which files to download is decided by IDbCommands.GetXpksList from the
                    // remote and local info lists.
                    foreach (var file in dbAccess.GetXpksList(xpksRemoteInfo.ToArray(), localXpksInfo.ToArray()))
                    {
                        var localFileName = localXpksPath + "/" + file;
                        var serviceFileName = serviceXpksPath + "/" + file;
                        updateTask.LogWrite("Загрузка файла " + localFileName, false);
                        updateTask.SetStatus("получение хеша с сервиса");
                        // A file whose service hash comes back empty is skipped with a log line
                        // and does not fail the install.
                        var serviceHash = await GetSetupSrvApiClient().GetXpksHash(serviceFileName,
                            updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0, cancellationToken).ConfigureAwait(false);
                        if (!string.IsNullOrEmpty(serviceHash))
                        {
                            try
                            {
                                // The local folder is created only when a file is about to be
                                // written.
                                if (!Directory.Exists(localXpksPath))
                                    Directory.CreateDirectory(localXpksPath);
                                await GetSetupSrvApiClient()
                                    .LoadXpksFile(serviceFileName,
                                        updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0,
                                        localFileName, cancellationToken,
                                        value =>
                                        {
                                            updateTask.SetStatus($"Загрузка файла {file} {value}%");
                                            return Task.CompletedTask;
                                        }).ConfigureAwait(false);
                            }
                            catch (Exception e)
                            {
                                // A failed library download marks the whole install as failed.
                                ret = false;
                                updateTask.LogWrite("Ошибка загрузки xpks библиотеки. " + e.Message, false);
                            }

                            if (ret)
                            {
                                updateTask.LogWrite("Загрузка xpks файла успешна " + localFileName, false);
                                // After each successful download the local info is merged by
                                // IDbCommands and written straight to xpksinfo.ini, so the file
                                // records every library fetched so far even if a later one fails.
                                localXpksInfo =
                                    dbAccess.GetXpksUpdateInfo(file, localXpksInfo.ToArray(), xpksRemoteInfo.ToArray());
                                if (!RewriteIni(localXpksPath, localXpksInfo, updateTask))
                                    updateTask.LogWrite("Не произведена перезапись xpksinfo.ini на ПК", false);
                            }
                        }
                        else
                        {
                            updateTask.LogWrite("Невозможно получить хеш файла " + serviceFileName + " на сервисе.", false);
                        }
                    }

                    // Logs the local version info after downloading, when any exists, so the run
                    // log shows what the machine now holds.
                    if (localXpksInfo.Count > 0)
                        updateTask.LogWrite("Локальные данные о версиях библиотек после загрузки с сервиса: " +
                                            string.Join("; ", localXpksInfo), false);
                }
            }

            // The two registration scripts are stored at the root of the local XPKS folder, not
            // under the OS or platform subfolders.
            var regFiles = new[] { "dll1_reg.sql", "dll1_unreg.sql" };
            foreach (var serviceFileName in regFiles)
            {
                var localFileName = Utils.NormalizeFilePath(localLibRegPath + "/" + serviceFileName);
                var libRegServiceName = Utils.NormalizeFilePath(serviceLibRegPath + "/" + serviceFileName);

                updateTask.SetStatus("получение хеша с ПК");
                // The local hash is taken first; a failed service hash request fails the install
                // only when the local file also cannot be hashed, meaning no usable copy exists.
                var hashSuccess = Utils.GetHashSha1(localFileName, out var localRegHash);
                updateTask.SetStatus("получение хеша с сервиса");
                var remoteRegHash = "";
                try
                {
                    remoteRegHash = await GetSetupSrvApiClient().GetXpksHash(libRegServiceName,
                            updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    updateTask.LogWrite(
                        "Невозможно получить хеш файла " + libRegServiceName + " с сервиса. " + e.Message, false);
                    if (!hashSuccess)
                    {
                        ret = false;
                        updateTask.LogWrite("Невозможно получить хеш файла " + localFileName + " с компьютера.",
                            false);
                    }
                }

                // A download happens when the service hash is known and differs; if the download
                // fails but a local copy could be hashed, that copy is used and the install
                // continues.
                if (!string.IsNullOrEmpty(remoteRegHash) &&
                    localRegHash != remoteRegHash)
                {
                    try
                    {
                        await GetSetupSrvApiClient()
                            .LoadXpksFile(libRegServiceName,
                                updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0,
                                localFileName, cancellationToken, null).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        updateTask.LogWrite(
                            "Ошибка загрузки регистрационного скрипта xpks библиотек - " + serviceFileName + ". " +
                            e.Message, false);
                        if (!hashSuccess)
                        {
                            ret = false;
                            updateTask.LogWrite("Невозможно получить хеш файла " + localFileName + " с компьютера.",
                                false);
                        }
                    }
                }

                // The first fatal failure stops the remaining registration scripts.
                if (!ret)
                    break;
            }

            // Wrapper files listed by the server follow the same hash-compare-download pattern as
            // the registration scripts, under the OS-level wrapper path.
            var wrapList =
                await dbAccess.GetWrapListAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
            foreach (var wrapFileName in wrapList)
            {
                var localFileName = Utils.NormalizeFilePath(localWrapPath + "/" + wrapFileName);
                var serviceFileName = Utils.NormalizeFilePath(serviceWrapPath + "/" + wrapFileName);

                updateTask.SetStatus("получение хеша с ПК");
                var hashSuccess = Utils.GetHashSha1(localFileName, out var localHash);
                updateTask.SetStatus("получение хеша с сервиса");
                var remoteHash = "";
                try
                {
                    remoteHash = await GetSetupSrvApiClient().GetXpksHash(serviceFileName,
                            updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    updateTask.LogWrite(
                        "Невозможно получить хеш файла " + serviceFileName + " с сервиса. " + e.Message, false);
                    if (!hashSuccess)
                    {
                        ret = false;
                        updateTask.LogWrite("Невозможно получить хеш файла " + localFileName + " с компьютера.",
                            false);
                    }
                }

                if (!string.IsNullOrEmpty(remoteHash) &&
                    localHash != remoteHash)
                {
                    try
                    {
                        await GetSetupSrvApiClient()
                            .LoadXpksFile(serviceFileName,
                                updateTask.ConnectionSettings.DataSourceType > 0 ? 2 : 0,
                                localFileName, cancellationToken, null).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        updateTask.LogWrite(
                            "Ошибка загрузки регистрационного скрипта xpks библиотек - " + wrapFileName + ". " +
                            e.Message, false);
                        if (!hashSuccess)
                        {
                            ret = false;
                            updateTask.LogWrite("Невозможно получить хеш файла " + localFileName + " с компьютера.",
                                false);
                        }
                    }
                }

                if (!ret)
                    break;
            }
        }

        // The XPKS package ini is refreshed from the service whatever happened above, and its
        // result is not checked.
        await RewriteIni(updateTask, cancellationToken).ConfigureAwait(false);
        // The server-side install phase runs only when every download phase kept ret true.
        if (ret)
        {
            updateTask.SetStatus("установка XPKS");

            // Server-side library versions are read before the update; when the server reports
            // none and the local info is also empty, the install fails and asks for XPKS to be
            // loaded again.
            var xpksRemoteInfo = await dbAccess.GetXpksRemoteInfoAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            if (xpksRemoteInfo.Count > 0)
                updateTask.LogWrite("Серверные данные о версиях библиотек до обновления: " +
                                    string.Join("; ", xpksRemoteInfo) + ".", false);
            else
            {
                updateTask.LogWrite("Серверные данные о версиях библиотек до обновления пусты!", false);
                if (localXpksInfo.Count == 0)
                {
                    updateTask.LogWrite("Некорректный ini файл xpks библиотек. Локальные данные о версиях библиотек пусты! Загрузите дополнение XPKS еще раз.", false);
                    ret = false;
                }
            }

            if (ret)
            {
                // Wrapper files are installed when the server reports any to install from the
                // local wrapper path.
                var installWrapList =
                    await dbAccess.GetWrapInstallListAsync(updateTask.ConnectionSettings, connection, localWrapPath, cancellationToken)
                        .ConfigureAwait(false);
                if (installWrapList.Count > 0)
                {
                    updateTask.SetStatus("установка файлов обертки XPKS");
                    ret = await dbAccess.InstallXpksAsync(updateTask, connection, localWrapPath, installWrapList, cancellationToken)
                        .ConfigureAwait(false);
                    if (!ret) updateTask.LogWrite("Ошибка при экпорте файлов обертки. " + dbAccess.LastError, false);
                }

                updateTask.SetStatus("установка XPKS библиотек.");
                // The arguments are the reverse of the download step: this lists what the local
                // info holds relative to the server. Libraries are unregistered before installing,
                // and a failed unregister skips the install.
                var installList = dbAccess.GetXpksList(localXpksInfo.ToArray(), xpksRemoteInfo.ToArray());
                if (installList.Count > 0)
                {
                    ret = await dbAccess
                        .UnregisterLibraryAsync(updateTask.ConnectionSettings, connection, updateTask.DbmsTypeName, cancellationToken)
                        .ConfigureAwait(false);
                    if (ret)
                        ret = await dbAccess.InstallXpksAsync(updateTask, connection, localXpksPath, installList, cancellationToken)
                            .ConfigureAwait(false);

                    if (!ret) updateTask.LogWrite("Ошибка при дерегистрации или экпорте xpks. " + dbAccess.LastError, false);
                }
                else
                {
                    updateTask.LogWrite("Установка xpks библиотек пропущена. Список библиотек для установки пуст.",
                        false);
                }

                // Registration is attempted even after earlier failures; the flag passed tells it
                // whether libraries were reinstalled. A registration failure sets the status
                // message only if nothing had failed before.
                if (!await dbAccess
                        .RegisterLibraryAsync(updateTask.ConnectionSettings, connection, installList.Count > 0,
                            updateTask.ConnectionSettings.DataBase, updateTask.DbmsTypeName, cancellationToken)
                        .ConfigureAwait(false))
                {
                    if (ret)
                        updateTask.SetStatus("Ошибка при установке xpks библиотек. " + dbAccess.LastError);
                    ret = false;
                }

                xpksRemoteInfo = await dbAccess.GetXpksRemoteInfoAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                    .ConfigureAwait(false);
                if (xpksRemoteInfo.Count > 0)
                    updateTask.LogWrite("Серверные данные о версиях библиотек после обновления: " +
                                        string.Join("; ", xpksRemoteInfo), false);
            }

            // Strictness is judged from the server info last read. A failure that happened before
            // this phase keeps strictly true, so it is always reported as an error.
            strictly = dbAccess.IsXpksStrictly(xpksRemoteInfo);
        }

        // When libraries are not strictly required, a failure is logged and converted into
        // success.
        if (ret)
            updateTask.LogWrite("Установка xpks библиотек прошла успешно", false);
        else if (!strictly)
        {
            ret = true;
            updateTask.LogWrite("Установка последней версии xpks библиотеки не выполнена.", false);
        }
        else
        {
            updateTask.LogWrite("Ошибка в потоке установки xpks библиотек.", false);
        }

        connection.Close();
        return ret;
    }

    /// <summary>
    /// Fetches the XPKS package for the task's DBMS from the service and rewrites its ini; any
    /// exception yields false.
    /// </summary>
    private async Task<bool> RewriteIni(UpdateTask updateTask, CancellationToken cancellationToken)
    {
        var ret = true;
        try
        {
            var newPacks =
                UpdatePackage.InitPackage(await GetSetupSrvApiClient().GetPackageByGuid("xpks" + updateTask.DbmsTypeName, cancellationToken).ConfigureAwait(false));
            newPacks.RewriteIni();
        }
        catch (Exception)
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Overwrites xpksinfo.ini in localXpksPath with one line per entry, encoded with the
    /// Windows-1251 code page; errors are logged to the task and return false.
    /// </summary>
    private bool RewriteIni(string localXpksPath, List<string> localXpksInfo, UpdateTask task)
    {
        var ret = true;
        try
        {
            using var sw = new StreamWriter(localXpksPath + "/xpksinfo.ini", false, Encoding.GetEncoding(1251));

            foreach (var line in localXpksInfo)
                sw.WriteLine(line);
        }
        catch (Exception e)
        {
            task.LogWrite(e.Message, false);
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Runs a whole update task and returns a text with the outcome and the elapsed time rather
    /// than a boolean. Steps that fail set ret false, which skips the later steps, while the final
    /// message and log line are always written.
    /// </summary>
    public async Task<string> ExecuteUpdateAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        var ret = true;
        var startDate = DateTime.Now;
        // Registering first lets GetStatusMessageAsync and AnswerQuery reach this task while it
        // runs, including during user queries raised by CheckTaskAsync.
        TasksCache.TryAdd(updateTask.UniqueName, updateTask);
        updateTask.WriteInfo();
        updateTask.LogWrite("Сервис:        " + _mSettings.Url, false);

        // packChecked true applies the task's selected GUIDs, and only checked packages are kept
        // for processing.
        var packages = await GetPackageListAsync(updateTask, packChecked: true, cancellationToken)
            .ConfigureAwait(false);

        //Получение списка выбранных пакетов для обработки
        packages = packages.Where(p => p.Checked).ToArray();
        // если операция обновление или установка, добираем зависимости с сервиса
        if ((updateTask.Operation == UpdateTask.TaskOperationEnum.UpdateMode ||
             updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode) &&
            packages.Any())
        {
            // The current version and build are logged before they are replaced below.
            if (updateTask.Operation == UpdateTask.TaskOperationEnum.UpdateMode)
                updateTask.LogWrite(
                    $"Обновление базы данных {updateTask.ConnectionSettings.DataBase} ({updateTask.DbVersion}:{updateTask.DbBuild})", false);

            if (updateTask.PackageType == UpdatePackage.PackageTypeEnum.Update)
            {
                // Packages are sorted, so Last() is the newest selected update; its version and
                // build become the task's target.
                var lastPack = packages.Last();
                // An empty version list for DbType gives an empty DbVersion; afterwards
                // PackageType becomes Patch for the rest of the run, so the next listing returns
                // patches applicable to the target version.
                updateTask.DbVersion = lastPack.GetVerByType_TVPair(updateTask.DbType).Length == 0
                    ? ""
                    : lastPack.GetVerByType_TVPair(updateTask.DbType).First();
                //Добираем до патчей и аддонов
                updateTask.PackageType = UpdatePackage.PackageTypeEnum.Patch;
                updateTask.DbBuild = lastPack.Build;

                // The patch listing goes through the same online or offline source as the first
                // listing.
                List<UpdatePackage> filteredPacks;
                if (updateTask.Online)
                    filteredPacks = await GetPackageListService(updateTask, cancellationToken)
                        .ConfigureAwait(false);
                else
                    filteredPacks = await GetPackageListLocal(updateTask).ConfigureAwait(false);

                // Only Required patches are appended, sorted, after the update packages, so they
                // run last.
                SortPackages(filteredPacks, updateTask.DbType);
                foreach (var pack in filteredPacks)
                {
                    if (pack.Required)
                    {
                        packages = packages.Append(pack).ToArray();
                    }
                }
            }
        }

        // Checks disk space, names and drives before any download; a check error stops the run
        // before files are fetched.
        updateTask = await CheckTaskAsync(updateTask, packages, cancellationToken).ConfigureAwait(false);
        if (updateTask.CompleteState == TaskCompleteState.exCheckError)
        {
            updateTask.LogWrite("Ошибка проверки задачи. " + updateTask.LastError, false);
            ret = false;
        }

        //Скачивание требуемых пакетов
        if (ret)
        {
            // Every package is downloaded before anything touches the database, and the first
            // failed download stops the run.
            foreach (var pack in packages)
            {
                if (!await LoadPackage(updateTask, pack, cancellationToken)
                        .ConfigureAwait(false))
                {
                    updateTask.LogWrite($"Ошибка загрузки пакета {pack.Title} ({pack.GetVerBuildByType_TVPair(updateTask.DbType).First()})", false);
                    ret = false;
                    break;
                }
            }
        }

        if (ret)
        {
            // Download mode never connects to a database; it fetches XPKS files instead.
            if (updateTask.Operation != UpdateTask.TaskOperationEnum.DownloadMode)
            {
                // The task log is attached to this IDbCommands instance so messages from database
                // operations land in the run log.
                var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
                dbAccess.LogWriteEvent += updateTask.LogWrite;
                // The first connection goes to the master database, because the target database
                // may not exist yet when installing.
                string mainDbmsDb = dbAccess.GetMasterDatabase();
                string newDb = updateTask.ConnectionSettings.DataBase;
                updateTask.ConnectionSettings.DataBase = mainDbmsDb;

                using (var conn = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                           .ConfigureAwait(false))
                {
                    var dbmsInfo = await dbAccess.GetDbmsInfoAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false);
                    updateTask.LogWrite("Сервер СУБД: " + dbmsInfo, false);
                    updateTask.LogWrite("Настройка соединения с " + mainDbmsDb, true);

                    // Tuning and enabling XPKS are done on the master connection; either failure
                    // stops the database steps but still reaches XpksSwitchOffAsync below.
                    if (!await dbAccess.TuneConnectionAsync(updateTask.ConnectionSettings, conn, updateTask.ConnectionSettings.UserName, cancellationToken).ConfigureAwait(false))
                    {
                        updateTask.LogWrite(dbAccess.LastError, false);
                        ret = false;
                    }

                    if (ret && !await dbAccess.XpksSwitchOnAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false))
                    {
                        updateTask.LogWrite(dbAccess.LastError, false);
                        ret = false;
                    }
                    // The target name is restored in the settings while conn stays on the master
                    // database until ChangeDatabase below.
                    updateTask.ConnectionSettings.DataBase = newDb;

                    if (ret && updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode)
                    {
                        // Installs need at least one selected package: the first one supplies the
                        // database comment and is installed right after the database is created.
                        var dbComment = packages.First().DbComment;
                        updateTask.LogWrite($"Создание базы данных {newDb}", true);
                        if (await dbAccess.CreateDbAsync(updateTask.ConnectionSettings, conn, newDb, updateTask.DatabaseFiles, dbComment,
                                cancellationToken).ConfigureAwait(false))
                        {
                            // The first package runs with sysUpdate false, because the
                            // update-tracking structure is only set up later.
                            await dbAccess.UseDatabaseAsync(updateTask.ConnectionSettings, conn, cancellationToken, newDb).ConfigureAwait(false);
                            ret = await InstallPackage(packages, updateTask, false, false, cancellationToken).ConfigureAwait(false);
                            // The first package is removed even when its install failed; ret then
                            // stops the later steps.
                            packages = packages.Skip(1).ToArray();
                        }
                        else
                        {
                            ret = false;
                        }

                        if (!ret)
                        {
                            updateTask.LogWrite($"Ошибка создания БД {newDb}. {dbAccess.LastError}", false);
                        }
                    }

                    // InstallXpksAsync opens its own connection with settings that now name the
                    // target database.
                    if (ret && updateTask.InstallXpks)
                    {
                        ret = await InstallXpksAsync(updateTask, cancellationToken)
                            .ConfigureAwait(false);
                    }

                    if (ret && packages.Length > 0)
                    {
                        // From here the master connection is switched to the target database.
                        conn.ChangeDatabase(newDb);

                        // RMS repair and SysUpdate initialisation failures are only logged;
                        // sysUpdate is read again afterwards to decide whether script statuses are
                        // tracked.
                        updateTask.LogWrite("Выполнение восстановления RMS.", true);
                        await dbAccess
                            .RmsRepairAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false);
                        var sysUpdate = await dbAccess.InitSysUpdateAsync(updateTask.ConnectionSettings, conn,
                            cancellationToken).ConfigureAwait(false);
                        if (!sysUpdate)
                            updateTask.LogWrite("Ошибка инициализации SysUpdate! " + dbAccess.LastError, false);
                        updateTask.LogWrite("Создание таблицы предупреждений.", true);
                        var ssMsgD = await dbAccess.DropSetupSrvMsgAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false);
                        var ssMsg = await dbAccess.CreateSetupSrvMsgAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false);
                        if (!ssMsgD || !ssMsg)
                            updateTask.LogWrite("Ошибка инициализации SetupSrvMsg! " + dbAccess.LastError, false);
                        sysUpdate = await dbAccess.IsSysUpdateAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false);
                        if (!sysUpdate)
                            updateTask.LogWrite("SysUpdate отсутствует!", false);

                        // A one-time backup precedes all packages; StatusMonitoring true keeps the
                        // backup progress poller running until BackupDatabaseAsync clears it.
                        if (updateTask.BackupSettings.BackupMode == UpdateTask.BackupModeEnum.OneTimeBeforeUpdate)
                        {
                            updateTask.StatusMonitoring = true;
                            ret = await BackupDatabaseAsync(updateTask, cancellationToken).ConfigureAwait(false);
                        }

                        if (ret)
                        {
                            // Check scripts run before any package so user answers can feed later
                            // conditions, and each check script is disabled so the main pass skips
                            // it.
                            updateTask.LogWrite("Выполнение проверочных скриптов:", false);
                            ret = await ExecuteCheckScripts(packages, updateTask, sysUpdate, cancellationToken)
                                .ConfigureAwait(false);
                        }

                        updateTask.LogWrite("Выполнение пакетов:", false);
                        // Packages are consumed head first: InstallPackage always installs
                        // packages.First(), and Skip(1) at the end of each pass drops it.
                        while (ret && packages.Length > 0)
                        {
                            // With a backup before each package, only packages whose type equals
                            // the task's PackageType are backed up; after the Update-to-Patch
                            // switch above, that means only patches.
                            if (updateTask.BackupSettings.BackupMode == UpdateTask.BackupModeEnum.BeforeEachUpdate &&
                                updateTask.PackageType == packages.First().PackageType)
                            {
                                updateTask.StatusMonitoring = true;
                                ret = await BackupDatabaseAsync(updateTask, cancellationToken).ConfigureAwait(false);
                            }

                            if (ret)
                            {
                                ret = await InstallPackage(packages, updateTask, sysUpdate, false, cancellationToken)
                                    .ConfigureAwait(false);

                                // When the description table exists, a header and the full log are
                                // written for each package, including failed ones.
                                if (await dbAccess.IsSysUpdateDesc(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false))
                                {
                                    string setupSrvMsg = "";
                                    if (!string.IsNullOrEmpty(updateTask.ConnectionSettings.DataBase))
                                    {
                                        // Warnings collected in the target database are joined
                                        // with CRLF and logged.
                                        var msgs = await dbAccess.GetSetupSrvMsgAsync(updateTask.ConnectionSettings, conn,
                                                updateTask.ConnectionSettings.DataBase, cancellationToken)
                                            .ConfigureAwait(false);
                                        if (msgs.Count > 0)
                                        {
                                            setupSrvMsg = "Предупреждения:\r\n" + string.Join("\r\n", msgs);
                                            updateTask.LogWrite(setupSrvMsg, false);
                                        }
                                    }

                                    if (await dbAccess.IsSysUpdateDesc(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false))
                                    {
                                        var pack = packages.First();
                                        // First() throws when the package has no version for
                                        // DbType; addons and patches record the database's current
                                        // version instead.
                                        var verByType = pack.GetVerByType_TVPair(updateTask.DbType).First();
                                        if (pack.PackageType == UpdatePackage.PackageTypeEnum.Addon ||
                                            pack.PackageType == UpdatePackage.PackageTypeEnum.Patch)
                                            verByType = await dbAccess.GetDbVersionAsync(updateTask.ConnectionSettings, conn, cancellationToken)
                                                .ConfigureAwait(false);

                                        await dbAccess.HeadInsertSysUpdateDescAsync(updateTask.ConnectionSettings, conn,
                                                updateTask.UniqueName, pack.Guid, pack.ShortDesc, verByType,
                                                pack.Build, ret, pack.GetTitle(updateTask.ComplexName), cancellationToken)
                                            .ConfigureAwait(false);
                                        // Characters with codes 14 and 15 are replaced with spaces
                                        // before the log text is stored.
                                        var log = updateTask.LogRead().Replace(Convert.ToChar(14), ' ').Replace(Convert.ToChar(15), ' ') +
                                                  "\r\n";
                                        // Result code: 1 for success without warnings, 2 for
                                        // success with warnings, 3 for failure. Example: ret true
                                        // and one warning message gives 2.
                                        await dbAccess.LogInsertSysUpdateDescDataAsync(updateTask.ConnectionSettings, conn,
                                                updateTask.UniqueName, pack.Guid, log + setupSrvMsg,
                                                ret ? (string.IsNullOrEmpty(setupSrvMsg) ? 1 : 2) :
                                                    3, cancellationToken)
                                            .ConfigureAwait(false);
                                    }
                                }
                            }
                            // Skip(1) builds a new array, so the loop shortens packages by one on
                            // every pass.
                            packages = packages.Skip(1).ToArray();
                        }

                        if (ret)
                        {
                            // After full success, backups are deleted when configured; a failed
                            // delete is only logged.
                            if (updateTask.BackupSettings.DeleteBackup &&
                                updateTask.BackupList.Count > 0)
                            {
                                foreach (var backupItem in updateTask.BackupList)
                                {
                                    if (!await dbAccess.DeleteFileAsync(updateTask.ConnectionSettings, conn,
                                            backupItem.FileName, cancellationToken).ConfigureAwait(false))
                                    {
                                        updateTask.LogWrite(dbAccess.LastError, false);
                                    }
                                    else
                                    {
                                        updateTask.LogWrite("Резервная копия удалена " + backupItem.FileName, false);
                                    }
                                }
                            }
                        }
                        else if (updateTask.BackupList.Count > 0)
                        {
                            // After a failure with backups taken, the database is restored when
                            // RestoreOnError is set; otherwise the name of the first backup is
                            // logged for manual recovery.
                            if (updateTask.BackupSettings.RestoreOnError)
                            {
                                updateTask.StatusMonitoring = true;
                                await RestoreDatabaseAsync(updateTask, cancellationToken).ConfigureAwait(false);
                            }
                            else
                            {
                                updateTask.LogWrite("Автоматическое восстановление из резервной копии при ошибке/отмене отключено. " +
                                                    updateTask.BackupList.First().FileName, false);
                            }
                        }
                        else
                        {
                            updateTask.LogWrite("Резервное копирование не производилось.", false);
                        }
                    }

                    // Runs whether or not the database steps succeeded, pairing with
                    // XpksSwitchOnAsync above.
                    await dbAccess.XpksSwitchOffAsync(updateTask.ConnectionSettings, conn, cancellationToken).ConfigureAwait(false);
                    conn.Close();
                }
            }
            else
            {
                // In download mode the XPKS files are fetched after the packages, and their result
                // decides the outcome.
                ret = await LoadXpksFilesAsync(updateTask, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        // Elapsed time uses TimeSpan's default format, for example 00:02:05.1234567.
        var result = ret
            ? $"Успешно завершено за {DateTime.Now - startDate}"
            : $"Завершено с ошибками {DateTime.Now - startDate}";
        updateTask.LogWrite(result, false);
        return result;
    }

    /// <summary>
    /// Восстановление базы данных
    /// </summary>
    public async Task<bool> RestoreDatabaseAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {            
        // Restores the task's database from a backup over a master-database connection, polling
        // progress on another task. The caller must set StatusMonitoring true first, as
        // ExecuteUpdateAsync does, or the poller stops at once.
        updateTask.LogWrite("Восстановление базы данных " + updateTask.ConnectionSettings.DataBase + ".", false);
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        var currentDatabase = updateTask.ConnectionSettings.DataBase;
        // The target name is kept and the settings are switched to the master database for the
        // connection, since the database being restored cannot be the connection's own.
        updateTask.ConnectionSettings.DataBase = dbAccess.GetMasterDatabase();

        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);

        // The restore status parameter is looked up with the backup name and the real target name
        // before the settings are switched back.
        var backUpParam = await dbAccess.GetRestoreStatusParamAsync(updateTask.ConnectionSettings, connection,
            updateTask.BackupSettings.BackupName, currentDatabase, cancellationToken).ConfigureAwait(false);
        updateTask.ConnectionSettings.DataBase = currentDatabase;
                
        // The poller is started on the thread pool and runs alongside the restore.
        var restoreTask = new Task(() => GetRestoreState(backUpParam, updateTask, cancellationToken).ConfigureAwait(false), cancellationToken);
        restoreTask.Start();

        var restoreResult = await dbAccess.RestoreDatabaseAsync(updateTask, connection, cancellationToken).ConfigureAwait(false);

        // Clearing StatusMonitoring ends the poller's loop, after which it writes 100% to the
        // status.
        updateTask.StatusMonitoring = false;
        restoreTask.Wait(cancellationToken);
        if (restoreResult)
        {
            updateTask.LogWrite("База данных " + updateTask.ConnectionSettings.DataBase + " успешно восстановлена!", false);
        }
        else
        {
            updateTask.LogWrite(dbAccess.LastError, false);
        }

        connection.Close();

        return restoreResult;
    }

    /// <summary>
    /// Резервное копирование базы данных
    /// </summary>
    public async Task<bool> BackupDatabaseAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        // Backs up the current target database, polls progress on another task, and adds the
        // resulting BackupItem to the task's BackupList; an empty file name means failure.
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);

        updateTask.LogWrite("Создание резервной копии базы данных " + updateTask.ConnectionSettings.DataBase + ".", false);
        // The status parameter identifies the backup for the poller, which uses its own
        // connection.
        var backUpParam = await dbAccess.GetBackupStatusParamAsync(updateTask.ConnectionSettings, connection,
            updateTask.ConnectionSettings.DataBase, cancellationToken).ConfigureAwait(false);
        // Runs GetBackupState beside the backup; the caller sets StatusMonitoring true beforehand.
        var backupTask = new Task(() => GetBackupState(backUpParam, updateTask, cancellationToken).ConfigureAwait(false), cancellationToken);
        backupTask.Start();

        var backupItem = await dbAccess.BackupDatabaseAsync(updateTask, connection, cancellationToken).ConfigureAwait(false);
        updateTask.StatusMonitoring = false;
        backupTask.Wait(cancellationToken);

        // Items in BackupList decide later whether ExecuteUpdateAsync deletes backups after
        // success or restores after failure.
        if (!string.IsNullOrEmpty(backupItem.FileName))
        {
            updateTask.BackupList.Add(backupItem);
            updateTask.LogWrite("Выполнено резервное копирование в файл " + backupItem.FileName, false);
        }
        else
        {
            updateTask.LogWrite("Ошибка резервного копирования " + dbAccess.LastError, false);
            return false;
        }

        connection.Close();

        return true;
    }

    /// <summary>
    /// Lists databases on the server, returning an empty list and logging when the query fails.
    /// </summary>
    public async Task<List<DatabaseItem>> GetDatabaseListAsync(UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        var ret = new List<DatabaseItem>();
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);

        // With no database named, the master database is used for the connection; finally puts the
        // original value back, even when it was empty.
        var currentDbName = updateTask.ConnectionSettings.DataBase;
        if (string.IsNullOrEmpty(currentDbName))
            updateTask.ConnectionSettings.DataBase = dbAccess.GetMasterDatabase();

        try
        {
            using var dbConnectMain = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            ret = await dbAccess.GetDatabaseListAsync(updateTask.ConnectionSettings, dbConnectMain, cancellationToken)
                .ConfigureAwait(false);
            dbConnectMain.Close();
        }
        catch (Exception e)
        {
            updateTask.LogWrite(
                $"Ошибка получения списка БД {updateTask.ConnectionSettings.DataBase}. {e.Message}. {dbAccess.LastError}", false);
        }
        finally
        {
            // Runs on success and failure, so the caller's settings are unchanged after the call.
            updateTask.ConnectionSettings.DataBase = currentDbName;
        }

        return ret;
    }

    /// <summary>
    /// Prepares a Postgre server by running a bundled functions script; other DBMS types return
    /// true at once. Failures set LastError on the task and return false.
    /// </summary>
    public async Task<bool> PrepareDbmsAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        if (updateTask.ConnectionSettings.DataSourceType != DataSourceTypes.Postgre)
            return true;

        var pgFuncsFcLocal = "./Content/sql_scripts/postgre_funcs.fc";
        var pgFuncsFcService = "client/windows/setupsrv/clientslibs/postgre_funcs.fc";
        // Offline runs need a readable local copy of the script; online runs can replace it from
        // the service below.
        if (!Utils.GetHashSha1(pgFuncsFcLocal, out var pgFuncsFcLocalHash) ||
            string.IsNullOrEmpty(pgFuncsFcLocalHash))
        {
            if (!updateTask.Online)
            {
                updateTask.LastError = "Ошибка получения локального хеша скрипта подготовки СУБД: " + pgFuncsFcLocal +
                                       ".";
                return false;
            }
        }

        // Online, once the service reports a hash, the service file is downloaded over the local
        // copy; an empty service hash returns false without setting LastError.
        if (updateTask.Online)
        {
            var pgFuncsFcServiceHash = await GetSetupSrvApiClient().GetSharedHash(pgFuncsFcService, cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(pgFuncsFcServiceHash))
                return false;

            if (!await GetSetupSrvApiClient().LoadSharedFile(pgFuncsFcService, pgFuncsFcLocal, cancellationToken, null).ConfigureAwait(false))
            {
                updateTask.LastError = "Ошибка загрузки скрипта подготовки СУБД: " + pgFuncsFcService + ".";
                return false;
            }
        }

        // The script is unpacked into a folder named after the task's UniqueName, so concurrent
        // tasks do not share files.
        var dpath = Path.GetFullPath("./decompressed/" + updateTask.UniqueName);
        if (!Directory.Exists(dpath))
            Directory.CreateDirectory(dpath);

        // The third argument is null, so no progress is reported while unpacking.
        if (!Compressor.DecompressFile(pgFuncsFcLocal, dpath, null))
        {
            updateTask.LastError = "Ошибка распаковки скрипта подготовки СУБД " + pgFuncsFcLocal + ".";
            return false;
        }

        // The unpacked SQL is read with the Windows-1251 code page; the file and folder are
        // removed before the script runs.
        var fs = new FileStream(dpath + "/postgre_funcs.sql", FileMode.Open);
        var sr = new StreamReader(fs, Encoding.GetEncoding(1251));
        var condData = await sr.ReadToEndAsync().ConfigureAwait(false);
        fs.Close();
        sr.Close();
        File.Delete(fs.Name);
        // A non-recursive delete, which succeeds only when the folder is empty.
        Directory.Delete(dpath);

        try
        {
            // The whole script is sent as one command on a fresh connection; any error is stored
            // in LastError.
            var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
            using var conn = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            await dbAccess.ExecuteNonQueryAsync(updateTask.ConnectionSettings, conn, CommandType.Text, condData,
                cancellationToken).ConfigureAwait(false);
            conn.Close();
        }
        catch (Exception e)
        {
            updateTask.LastError = "Ошибка при выполнении скрипта условий. " + e.Message;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Describes the connected database; Correct goes false if any query fails, and the partially
    /// filled item is still returned. A failure to open the connection is not caught.
    /// </summary>
    public async Task<DatabaseItem> GetDatabaseInfoAsync(UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        var ret = new DatabaseItem();
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);

        ret.Entity = DatabaseItem.DBEntity.Database;
        ret.Title = updateTask.ConnectionSettings.DataBase;
        ret.Correct = true;
        try
        {
            // New installs have no version data yet, so only the default paths are read for them.
            if (updateTask.Operation != UpdateTask.TaskOperationEnum.InstallMode)
            {
                ret.DbType = await dbAccess
                    .GetDbTypeAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                    .ConfigureAwait(false);
                ret.DbVersion = await dbAccess
                    .GetDbVersionAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                    .ConfigureAwait(false);
                ret.DbBuild = await dbAccess
                    .GetDbBuildAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                    .ConfigureAwait(false);
                ret.ComplexName = await dbAccess.GetСomplexName(updateTask.ConnectionSettings, connection, cancellationToken)
                    .ConfigureAwait(false);
            }

            // Default backup, data and log paths are read for every operation and feed the path
            // choices for backups and new database files.
            ret.DefaultBackupPath = await dbAccess.GetDefaultBackupPathAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            ret.DefaultDataFilePath = await dbAccess.GetDefaultDataFilePath(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            ret.DefaultLogFilePath = await dbAccess.GetDefaultLogFilePath(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // A query failure keeps whatever fields were filled before it.
            ret.Correct = false;
            updateTask.LogWrite(
                $"Ошибка получения информации о БД {updateTask.ConnectionSettings.DataBase}. {e.Message}. {dbAccess.LastError}", false);
        }

        connection.Close();
        return ret;
    }

    /// <summary>
    /// Returns the server's default backup path; connection and query errors propagate.
    /// </summary>
    public async Task<string> GetDefaultBackupPathAsync(UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);
        var backupPath = await dbAccess.GetDefaultBackupPathAsync(updateTask.ConnectionSettings, connection, cancellationToken)
            .ConfigureAwait(false);
        connection.Close();

        return backupPath;
    }

    /// <summary>
    /// Lists server drives; on any error returns a one-entry list whose name and path carry the
    /// error text, with IsFolder false.
    /// </summary>
    public async Task<DbDirectories> GetAvaliableDrivesAsync(UpdateTask updateTask, CancellationToken cancellationToken = default)
    {
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        try
        {
            using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            var ret = await dbAccess.GetAvaliableDrivesAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            connection.Close();
            return ret;
        }
        catch (Exception e)
        {
            // Returning the error as an entry lets a directory picker show it in place of drives.
            return new DbDirectories()
            {
                new DbDirectory
                {
                    Name = "Ошибка подключения к СУБД " + updateTask.ConnectionSettings.DataBase + ". " + e.Message,
                    IsFolder = false,
                    Path = "Ошибка подключения к СУБД " + updateTask.ConnectionSettings.DataBase + ". " + e.Message
                }
            };
        }
    }

    /// <summary>
    /// Lists a server directory, optionally with files; errors come back as a single entry exactly
    /// as in GetAvaliableDrivesAsync.
    /// </summary>
    public async Task<DbDirectories> GetDirListAsync(string path, bool showFiles, UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        try
        {
            using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                .ConfigureAwait(false);
            var ret = await dbAccess.GetDirListAsync(updateTask.ConnectionSettings, connection, path, showFiles, cancellationToken)
                .ConfigureAwait(false);
            connection.Close();
            return ret;
        }
        catch (Exception e)
        {
            return new DbDirectories()
            {
                new DbDirectory
                {
                    Name = "Ошибка подключения к СУБД " + updateTask.ConnectionSettings.DataBase + ". " + e.Message,
                    IsFolder = false,
                    Path = "Ошибка подключения к СУБД " + updateTask.ConnectionSettings.DataBase + ". " + e.Message
                }
            };
        }
    }

    /// <summary>
    /// Deletes the named database through a master-database connection and reports success or the
    /// error in a ResultResponse instead of throwing.
    /// </summary>
    public async Task<ResultResponse> DeleteDatabaseAsync(ConnectionSettings connectionSettings,
        CancellationToken cancellationToken = default)
    {
        // A null database name throws before anything else; an empty name is passed on.
        var dbName = connectionSettings.DataBase ?? throw new ArgumentNullException(nameof(connectionSettings.DataBase));
        var result = new ResultResponse();
        var dbAccess = _dbAccessFactory(connectionSettings.DataSourceType);
        var masterDbName = dbAccess.GetMasterDatabase();
        try
        {
            // The caller's settings are left pointing at the master database afterwards.
            connectionSettings.DataBase = masterDbName;
            await dbAccess.DeleteDatabaseAsync(connectionSettings, dbName, cancellationToken).ConfigureAwait(false);
            result.Result = true;
        }
        catch (Exception e)
        {
            result.Message = e.Message;
            result.Code = e.HResult;
            result.Result = false;
        }

        return result;
    }

    /// <summary>
    /// Returns an update log from ShowUpdInfoAsync converted to HTML, with the data set and its
    /// first table renamed for display.
    /// </summary>
    public async Task<string> GetUpdateInfoAsync(string mode, string guid, ConnectionSettings connectionSettings,
        CancellationToken cancellationToken = default)
    {
        var dbAccess = _dbAccessFactory(connectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(connectionSettings, cancellationToken)
            .ConfigureAwait(false);
        DataSet ds;
        try
        {
            ds = await dbAccess.ShowUpdInfoAsync(mode, guid, connectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            // Tables[0] throws when no table comes back, which ends in the catch below.
            ds.DataSetName =
                "Лог обновления базы данных " + connectionSettings.Server + " : " + connectionSettings.DataBase;
            ds.Tables[0].TableName = "Лог обновления " + guid;
        }
        catch (Exception e)
        {
            // On error the message is carried in the table name, so the HTML output still shows
            // it.
            ds = new DataSet("Ошибка получения лога обновления.");
            ds.Tables.Add(new DataTable("Ошибка получения лога обновления. " + e.Message));
        }

        return Utils.ConvertDataSetToHtmlDocument(ds);
    }

    /// <summary>
    /// Builds an HTML report of three tables: database properties, files, and update history. Each
    /// query has its own error handling, so one failure only affects its own row or table.
    /// </summary>
    public async Task<string> GenerateDatabaseInfoAsync(ConnectionSettings connectionSettings,
        CancellationToken cancellationToken = default)
    {
        DataSet? ds = null;
        var dbAccess = _dbAccessFactory(connectionSettings.DataSourceType);
        using var connection = await dbAccess.GetOpenConnectionAsync(connectionSettings, cancellationToken)
            .ConfigureAwait(false);

        // Values in the property rows contain HTML tags, because the whole data set is rendered as
        // HTML.
        var dsret = new DataSet($"Свойства базы данных [{connectionSettings.Server}:{connectionSettings.DataBase}]");
        using (var dataTable = new DataTable("База данных: " + connectionSettings.Server + "." + connectionSettings.DataBase))
        {
            dataTable.Columns.Add("param", typeof(string)).Caption = "Параметр";
            dataTable.Columns.Add("value", typeof(string)).Caption = "Значение";

            try
            {
                // The version function is tried in three schemas in order; the first that answers
                // wins.
                var cmdList = new[]
                {
                    "select * from dbo.verks()",
                    "select * from ks_img.verks()",
                    "select * from ks_msg.verks()"
                };
                // errorr keeps only the first failure and is cleared on success; if all three
                // fail, that first error is thrown into the catch below.
                Exception? errorr = null;
                foreach (var cmd in cmdList)
                {
                    try
                    {
                        ds = await dbAccess.ExecuteDataSetAsync(connectionSettings, connection, CommandType.Text,
                                cmd, 1, cancellationToken)
                            .ConfigureAwait(false);
                        errorr = null;
                        break;
                    }
                    catch (Exception e)
                    {
                        if (errorr == null)
                            errorr = e;
                    }
                }

                if (errorr != null)
                    throw errorr;

                if (ds == null)
                    throw new DataException("verks returns nothing");

                // Reads named columns of the first row; a missing column or empty result throws
                // into the catch.
                var complexName = ds.Tables[0].Rows[0]["complexname"].ToString();
                var versions = ds.Tables[0].Rows[0]["versions"].ToString();
                var build = ds.Tables[0].Rows[0]["build"].ToString();
                var dateUpdate = ds.Tables[0].Rows[0]["date_update"].ToString();
                // Example: complex "K", versions "5.2", build "31" gives bold "K" followed by the
                // version label and 5.2.31 in parentheses; an empty versions value shows the name
                // alone.
                dataTable.Rows.Add("Комплекс",
                    $"<b>{complexName}</b>{(string.IsNullOrEmpty(versions) ? null : @" (Версия: " + versions + (string.IsNullOrEmpty(build) ? null : "." + build) + @")")}");
                // A parseable date is shown in the full date/time pattern ("F") of the current
                // culture; otherwise the raw text is kept.
                if (DateTime.TryParse(dateUpdate, out var date))
                    dateUpdate = date.ToString("F");
                dataTable.Rows.Add("Последнее обновление", dateUpdate);
            }
            catch (Exception e)
            {
                dataTable.Rows.Add("Комплекс", "Ошибка запроса версии базы данных. " + e.Message);
            }

            try
            {
                // The temporary record count sums two tables; the row appears only when the sum is
                // positive, and errors are ignored.
                ds = await dbAccess
                    .ExecuteDataSetAsync(connectionSettings, connection, CommandType.Text,
                        "select sum(kol) from (select count(*) kol from dbo.sys_link union all select count(*) from dbo.SYS_CONTROL_ALL_DATA) t", 1, cancellationToken)
                    .ConfigureAwait(false);
                var kol = Utilities.Utils.ConvertToInt(ds.Tables[0].Rows[0][0]);
                if (kol > 0)
                    dataTable.Rows.Add("Временные записи", kol.ToString());
            }
            catch (Exception)
            {
            }

            try
            {
                // The most recent date_in is formatted with "F" by ConvertToString.
                ds = await dbAccess
                    .ExecuteDataSetAsync(connectionSettings, connection, CommandType.Text,
                        "select max(date_in) max_date from dbo.rem1", 1, cancellationToken)
                    .ConfigureAwait(false);
                dataTable.Rows.Add("Последнее обращение", Utilities.Utils.ConvertToString(ds.Tables[0].Rows[0][0], "F"));
            }
            catch (Exception e)
            {
                dataTable.Rows.Add("Последнее обращение",
                    "Ошибка запроса даты последнего обращения. " + e.Message);
            }

            dsret.Tables.Add(dataTable);
        }

        // One row per database file with its size in MB; a maximum size of zero or less is shown
        // as unlimited.
        using (var dataTable = new DataTable("Файлы базы данных:"))
        {
            dataTable.Columns.Add("param", typeof(string)).Caption = "Имя файла";
            dataTable.Columns.Add("value", typeof(string)).Caption = "Размер";
            dataTable.Columns.Add("maxsize", typeof(string)).Caption = "Макс размер";
            dataTable.Columns.Add("addsize", typeof(string)).Caption = "Прирост";
            try
            {
                var filesExists = false;
                foreach (var fileInfo in await dbAccess.GetDbSizeAsync(connectionSettings, connection,
                                 connectionSettings.DataBase, cancellationToken)
                             .ConfigureAwait(false))
                {
                    filesExists = true;
                    // Sizes are shown in megabytes in bold; the growth value is shown as reported.
                    dataTable.Rows.Add(
                        fileInfo.FilePath,
                        $"<b>{fileInfo.SizeMb} Мб</b>",
                        fileInfo.MaxSize > 0 ? fileInfo.MaxSize.ToString() : "не ограничен",
                        fileInfo.Delta.ToString()
                    );
                }

                if (!filesExists)
                    dataTable.Rows.Add("Нет данных", "-");
            }
            catch (Exception e)
            {
                dataTable.Rows.Add("Не удалось определить", "Ошибка запроса размера файлов базы данных. " + e.Message);
            }

            dsret.Tables.Add(dataTable);
        }
        
        // Copies the history rows into a fixed six-column table in a fixed column order.
        using (var dataTable = new DataTable("История обновлений:"))
        {
            dataTable.Columns.Add("version", typeof(string)).Caption = "Версия";
            dataTable.Columns.Add("build", typeof(string)).Caption = "Номер сборки";
            dataTable.Columns.Add("date", typeof(string)).Caption = "Дата установки";
            dataTable.Columns.Add("username", typeof(string)).Caption = "Пользователь";
            dataTable.Columns.Add("upd_report", typeof(string)).Caption = "Протокол обновления";
            dataTable.Columns.Add("setupsrv_log", typeof(string)).Caption = "Лог установки";
            try
            {
                ds = await dbAccess
                    .GetUpdateHistoryAsync(connectionSettings, connection, cancellationToken)
                    .ConfigureAwait(false);
                // A missing table or no rows leaves the history table empty.
                var tableHistory = ds.Tables.Count == 0 ? null : ds.Tables[0];
                if (tableHistory != null && tableHistory.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in tableHistory.Rows)
                    {
                        dataTable.Rows.Add(dataRow["version"].ToString(),
                            dataRow["build"].ToString(),
                            dataRow["date"].ToString(),
                            dataRow["username"].ToString(),
                            dataRow["upd_report"].ToString(),
                            dataRow["setupsrv_log"].ToString()
                        );
                    }
                }
            }
            catch (Exception e)
            {
                // The error row fills only the first four of six columns; DataRowCollection.Add
                // gives the rest their default values.
                dataTable.Rows.Add("Не удалось определить", "Ошибка запроса истории обновлений. " + e.Message, "-",
                    "-");
            }

            dsret.Tables.Add(dataTable);
        }

        return Utils.ConvertDataSetToHtmlDocument(dsret);
    }

    /// <summary>
    /// Estimates the space a task needs on the DBMS server, as a list of drives with sizes, merging
    /// entries that share a drive name. Download and no-operation tasks need none.
    /// </summary>
    private async Task<List<DriveItem>> GetRequiredServerMemorySize(UpdateTask updateTask, UpdatePackage[]? packages,
        CancellationToken cancellationToken = default)
    {
        var driveList = new List<DriveItem>();
        // These operations never write to the server, so an empty list is returned before
        // connecting.
        if (updateTask.Operation == UpdateTask.TaskOperationEnum.DownloadMode ||
            updateTask.Operation == UpdateTask.TaskOperationEnum.NoOperationMode)
            return driveList;

        long backupSize = 0;
        var driveListSort = new List<DriveItem>();

        var tmpItem = new DriveItem();

        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        var currentDatabase = updateTask.ConnectionSettings.DataBase;
        // Connects to the master database because the target may not exist yet; every return after
        // this point puts the name back.
        updateTask.ConnectionSettings.DataBase = dbAccess.GetMasterDatabase();
        using var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);

        // With no packages given, the checked packages of the task are used.
        if (packages == null)
        {
            packages = await GetPackageListAsync(updateTask, packChecked: true, cancellationToken).ConfigureAwait(false);
            packages = packages.Where(p => p.Checked).ToArray();
        }

        switch (updateTask.Operation)
        {
            // При обновлении бэкап будет занимать столько же,
            // сколько и текущий размер mdf и ldf - обновление никак не влияет на диск
            case UpdateTask.TaskOperationEnum.UpdateMode:
            {
                // An update's backup is estimated as the current data file size plus the log file
                // size.
                backupSize = await dbAccess.GetDataFileSizeAsync(updateTask.ConnectionSettings, connection, currentDatabase, cancellationToken).ConfigureAwait(false);
                backupSize += await dbAccess.GetLogFileSizeAsync(updateTask.ConnectionSettings, connection, currentDatabase, cancellationToken).ConfigureAwait(false);
                break;
            }
            case UpdateTask.TaskOperationEnum.InstallMode:
            {
                // Высчитываем размер файлов на компе
                long sumSize = 0;
                // Each package counts ten times its size, divided by 1024 twice with integer
                // division. Example: 5,242,880 becomes 52,428,800, then 50.
                foreach (var pack in packages)
                {
                    var size = pack.PackageSize * 10;
                    if (size > 0) sumSize += size / 1024 / 1024;
                }

                // Высчитываем размер распакованных файлов
                var tmpPack = UpdateTask.InstallPack(packages.ToArray());
                // The backup estimate for installs is ten times the combined package size from
                // UpdateTask.InstallPack, divided by 1024 twice.
                backupSize = 10 * tmpPack.PackageSize / 1024 / 1024;
                if (updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.SqlServer)
                {
                    // For SQL Server the estimate is split evenly over the database files with
                    // integer division. Example: 500 across two files gives 250 per file's drive;
                    // no files would divide by zero.
                    var mdfpart = sumSize / updateTask.DatabaseFiles.Count;
                    foreach (var file in updateTask.DatabaseFiles)
                    {
                        var drv = await dbAccess.GetRootNameAsync(updateTask.ConnectionSettings, connection, file.FullFileName, cancellationToken)
                            .ConfigureAwait(false);
                        tmpItem.DriveName = drv;
                        tmpItem.Size = mdfpart;
                        driveList.Add(tmpItem);
                    }
                }
                else
                {
                    // Other DBMS types get one entry for the data path, and the whole estimate
                    // goes to that entry.
                    var dataPath = await dbAccess.GetDataPathAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
                    // Only the exact lower-case name "linux" takes the filesystem path; any other
                    // name is treated as a drive root.
                    if (await dbAccess.GetServerOsNameAsync(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false) == "linux")
                    {
                        tmpItem = await dbAccess.GetFsAsync(updateTask.ConnectionSettings, connection, dataPath, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        var drv = await dbAccess.GetRootNameAsync(updateTask.ConnectionSettings, connection, dataPath, cancellationToken)
                            .ConfigureAwait(false);
                        tmpItem.DriveName = drv;
                        tmpItem.MountName = drv;
                    }
                    tmpItem.Size = sumSize;
                    driveList.Add(tmpItem);
                }

                break;
            }
            default:
            {
                // Any other operation returns no entries after putting the database name back.
                updateTask.ConnectionSettings.DataBase = currentDatabase;
                return driveList;
            }
        }

        // A backup adds an entry for the drive that holds the backup file.
        switch (updateTask.BackupSettings.BackupMode)
        {
            case UpdateTask.BackupModeEnum.OneTimeBeforeUpdate:
            case UpdateTask.BackupModeEnum.BeforeEachUpdate:
            {
                if (await dbAccess.GetServerOsNameAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                        .ConfigureAwait(false) == "linux")
                {
                    tmpItem = await dbAccess.GetFsAsync(updateTask.ConnectionSettings, connection, Utils.GetFilePath(updateTask.BackupSettings.BackupName), cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    var drv = await dbAccess.GetRootNameAsync(updateTask.ConnectionSettings, connection,
                        Utils.GetFilePath(updateTask.BackupSettings.BackupName), cancellationToken).ConfigureAwait(false);
                    tmpItem.DriveName = drv;
                    tmpItem.MountName = drv;
                }
                tmpItem.Size = backupSize;
                if (updateTask.BackupSettings.BackupMode == UpdateTask.BackupModeEnum.BeforeEachUpdate)
                {
                    // Each package after the first adds its file size in MB to a growing running
                    // total, which is added again every time. Example: a backup of 100 and two
                    // more packages of 10 each give 210, then 330.
                    long lastSize = backupSize; // Размер бэкапа

                    // перебираем оставшиеся пакеты, для подсчета размера увеличения бэкапа базы
                    for (var packIndex = 1; packIndex < packages.Length; packIndex++)
                    {
                        // FileInfo.Length throws when the file is not on disk, so the package
                        // files must exist locally.
                        lastSize += new FileInfo(packages[packIndex].FileName).Length / 1024 / 1024;
                        tmpItem.Size = tmpItem.Size + lastSize;
                    }
                }
                driveList.Add(tmpItem);
                break;
            }
        }

        //формируем список дисков с распределением места в резервной копии и обновлении
        int i = 0;
        // Merges entries for the same drive into one. Example: [C:100, D:50, C:20] gives [C:120,
        // D:50]: D is passed over, C:20 is merged, then D starts a new group.
        if (driveList.Count > 0)
        {
            driveListSort.Add(driveList.First());
            driveList.RemoveAt(0);
            while (driveList.Count > 0)
            {
                DriveItem t1 = driveList[i];
                DriveItem s1 = driveListSort.Last();
                // Only the most recently added group is compared, so all duplicates of one drive
                // are merged before the next drive starts a group.
                if (t1.DriveName == s1.DriveName)
                {
                    driveListSort.RemoveAt(driveListSort.Count - 1);
                    s1.Size = s1.Size + t1.Size;
                    driveListSort.Add(s1);
                    driveList.RemoveAt(i); //удаляем дубли из tail
                    if (i >= driveList.Count) i = 0;
                }
                else
                {
                    // When the scan reaches the end without a match, the head of the remaining
                    // list starts the next group and the scan restarts at 0.
                    if (i >= driveList.Count - 1)
                    {
                        i = 0;
                        driveListSort.Add(driveList.First());
                        driveList.RemoveAt(0);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        // Puts the target database name back before returning.
        updateTask.ConnectionSettings.DataBase = currentDatabase;
        connection.Close();

        return driveListSort;
    }

    /// <summary>
    /// Validates a task and returns it with CompleteState and LastError set at the first failed
    /// check: local free space, database connection, database existence, file name clashes, backup
    /// name, and server drive space.
    /// </summary>
    public async Task<UpdateTask> CheckTaskAsync(UpdateTask updateTask, UpdatePackage[]? packages,
        CancellationToken cancellationToken = default)
    {
        if (packages == null)
        {
            packages = await GetPackageListAsync(updateTask, packChecked: true, cancellationToken).ConfigureAwait(false);
            packages = packages.Where(p => p.Checked).ToArray();
        }

        // Проверяем на достаточность места на диске, где запущен сервер обновлений
        var packageSize = 0L;
        // Package sizes are summed and compared directly with the free bytes on the drive of the
        // current directory.
        foreach (var pack in packages)
            packageSize += pack.PackageSize;
        // DriveInfo takes the drive of the working directory, where the packages folder is
        // resolved.
        var curFreeSpace = new DriveInfo(Directory.GetCurrentDirectory());
        if (curFreeSpace.TotalFreeSpace < packageSize)
        {
            updateTask.CompleteState = TaskCompleteState.exCheckError;
            updateTask.LastError = "Не достаточно места на диске сервиса администрирования " + curFreeSpace.Name + ".";
            return updateTask;
        }

        // Проверяем место на сервере СУБД
        if (updateTask.Operation != UpdateTask.TaskOperationEnum.DownloadMode)
        {
            var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
            var currentDatabase = updateTask.ConnectionSettings.DataBase;
            // Installs connect to the master database, since the target database does not exist
            // yet.
            if (updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode)
                updateTask.ConnectionSettings.DataBase = dbAccess.GetMasterDatabase();

            DbConnection connection;
            try
            {
                connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                updateTask.CompleteState = TaskCompleteState.exDBConnectionError;
                updateTask.LastError = "Ошибка подключения к СУБД " + updateTask.ConnectionSettings.DataBase + ". " + e.Message;
                return updateTask;
            }
            finally
            {
                // finally restores the target name whether or not the connection opened.
                updateTask.ConnectionSettings.DataBase = currentDatabase;
            }

            // The existence test runs with the settings that name the target database again.
            var dbExists = await dbAccess.TestDatabaseNameAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            if (updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode)
            {
                if (dbExists)
                {
                    updateTask.LastError = "Такое имя БД '" + currentDatabase +
                                           "' уже сужествует на данной СУБД. " +
                                           dbAccess.LastError;
                    updateTask.CompleteState = TaskCompleteState.exCheckError;
                    return updateTask;
                }

                // для скуля пока одну делаем, но если несколько файлов будем создавать, то будем помнить!
                if (updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.SqlServer)
                {
                    // SQL Server file names left empty are built as directory, "/", logical name,
                    // "_", database name and postfix. Example: "data", database "Shop", postfix
                    // ".mdf" gives ".../data_Shop.mdf". Control files get no directory part.
                    var dataFile = await dbAccess.GetDefaultDataFilePath(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
                    var logFile = await dbAccess.GetDefaultLogFilePath(updateTask.ConnectionSettings, connection, cancellationToken).ConfigureAwait(false);
                    foreach (var dbFile in updateTask.DatabaseFiles)
                    {
                        if (string.IsNullOrEmpty(dbFile.FullFileName))
                        {
                            switch (dbFile.DatabaseFileType)
                            {
                                case DatabaseFile.DatabaseFileTypeEnum.DbfData:
                                    dbFile.FullFileName = dataFile + "/";
                                    break;
                                case DatabaseFile.DatabaseFileTypeEnum.DbfLog:
                                    dbFile.FullFileName = logFile + "/";
                                    break;
                                case DatabaseFile.DatabaseFileTypeEnum.DbfControl:
                                    break;
                            }

                            // The built names stay in DatabaseFiles, where CreateDbAsync and the
                            // space estimate read them later.
                            dbFile.FullFileName += dbFile.LogicalName + "_" + currentDatabase + dbFile.Postfix;
                        }

                        // Any database file that already exists stops the check, so a new database
                        // never reuses an existing file.
                        if (await dbAccess.IsFileExistsAsync(updateTask.ConnectionSettings, connection, dbFile.FullFileName,
                                cancellationToken).ConfigureAwait(false))
                        {
                            updateTask.LastError = "Файл базы данных " + dbFile.FullFileName +
                                                   " уже существует, выберите другое имя файла.";
                            updateTask.CompleteState = TaskCompleteState.exCheckError;
                            return updateTask;
                        }
                    }
                }
            }

            // Updates require the named database to exist.
            if (!dbExists && updateTask.Operation == UpdateTask.TaskOperationEnum.UpdateMode)
            {
                updateTask.LastError = "Не удалось найти " + currentDatabase + " в списке БД. " +
                                       dbAccess.LastError;
                updateTask.CompleteState = TaskCompleteState.exCheckError;
                return updateTask;
            }

            if (updateTask.BackupSettings.BackupMode != UpdateTask.BackupModeEnum.NotToDo)
            {
                // A backup must not overwrite an existing file, so an existing backup name stops
                // the check.
                if (await dbAccess
                        .IsFileExistsAsync(updateTask.ConnectionSettings, connection, updateTask.BackupSettings.BackupName, cancellationToken)
                        .ConfigureAwait(false))
                {
                    updateTask.LastError = "Файл бэкапа " + updateTask.BackupSettings.BackupName +
                                           " уже существует, выберите другое имя бэкапа.";
                    updateTask.CompleteState = TaskCompleteState.exCheckError;
                    return updateTask;
                }
            }

            // Each required drive must match a server drive according to CheckDrivePath, given the
            // server OS name.
            var requiredDrives = await GetRequiredServerMemorySize(updateTask, packages, cancellationToken).ConfigureAwait(false);
            var serverDriveList = await dbAccess.GetDriveSizeAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                .ConfigureAwait(false);
            foreach (var titem in requiredDrives)
            {
                var founded = false;
                foreach (var sitem in serverDriveList)
                {
                    // The OS name is queried again for every pair of drives compared.
                    if (dbAccess.CheckDrivePath(titem, sitem,
                            await dbAccess.GetServerOsNameAsync(updateTask.ConnectionSettings, connection,
                                cancellationToken).ConfigureAwait(false)))
                    {
                        founded = true;
                        if (titem.Size > sitem.Size)
                        {
                            var message =
                                $"Недостаточно места на диске {titem.DriveName}.\nДоступно {sitem.Size} мб, для текущей задачи необходимо {titem.Size}.";
                            // A shortfall asks the user whether to continue; an answer of 1
                            // continues with a log line, any other answer fails the check.
                            var qItem = new UserQuery(updateTask.UniqueName,
                                message + "\nРекомендуется очистить диск и пересоздать задачу.\nВсе равно продолжить?",
                                "Продолжить", "Отмена", new List<KeyValuePair<string, string>>());
                            updateTask.AskQuery(qItem);
                            // The answer is read from the task after AskQuery, where AnswerQuery
                            // stores it.
                            if (updateTask.UserQuery.UserAnswer == 1)
                            {
                                updateTask.LogWrite(message + " Пользователь продолжил обновление.", false);
                            }
                            else
                            {
                                updateTask.LastError = message;
                                updateTask.CompleteState = TaskCompleteState.exCheckError;
                                return updateTask;
                            }
                        }

                        break;
                    }
                }

                if (!founded)
                {
                    // A required drive missing on the server fails the check, because its free
                    // space cannot be known.
                    var message = "Диск " + titem.DriveName + " не был найден в списке доступных.\nПри указании пути к файлу резерной копии\nи файлам новой БД не используйте диск " + titem.DriveName;
                    updateTask.LastError = message;
                    updateTask.CompleteState = TaskCompleteState.exCheckError;
                    return updateTask;
                }
            }                            

            connection.Close();
        }

        return updateTask;
    }

    /// <summary>
    /// Polls restore progress every second on its own connection while StatusMonitoring is true,
    /// writing the percentage to the task status.
    /// </summary>
    private async Task<bool> GetRestoreState(long spId, UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var dbConnectStatus = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);
        // The loop ends only when the caller clears StatusMonitoring or the token cancels the
        // delay.
        while (updateTask.StatusMonitoring)
        {
            await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
            // Reading Result blocks this thread until the status query finishes; an empty result
            // leaves the status unchanged.
            var status = dbAccess.GetRestoreStatusAsync(updateTask.ConnectionSettings, dbConnectStatus, spId,
                updateTask.ConnectionSettings.DataBase, cancellationToken);
            if (!string.IsNullOrEmpty(status.Result))
            {
                updateTask.SetStatus("Восстановление " + status.Result + "%");
            }
        }

        updateTask.SetStatus("Восстановление 100%");

        dbConnectStatus.Close();
        return true;
    }

    /// <summary>
    /// Polls backup progress on its own connection, first after two seconds and then every 700 ms,
    /// while StatusMonitoring is true.
    /// </summary>
    private async Task<bool> GetBackupState(long param, UpdateTask updateTask,
        CancellationToken cancellationToken = default)
    {
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        using var dbConnectStatus = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
            .ConfigureAwait(false);
        // The initial wait gives the backup time to start before the first status query.
        await Task.Delay(2000, cancellationToken).ConfigureAwait(false);
        while (updateTask.StatusMonitoring)
        {
            await Task.Delay(700, cancellationToken).ConfigureAwait(false);
            var status = dbAccess.GetBackupStatusAsync(updateTask.ConnectionSettings, dbConnectStatus, param,
                updateTask.BackupSettings.BackupName, cancellationToken);
            if (!string.IsNullOrEmpty(status.Result))
            {
                // The status text is converted to an integer percentage before display.
                var percStr = Utilities.Utils.ConvertToInt(status.Result);
                updateTask.SetStatus($@"Резервное копирование {percStr}%");
            }
        }

        updateTask.SetStatus(@"Резервное копирование 100%");
        dbConnectStatus.Close();
        return true;
    }

    /// <summary>
    /// Runs the check scripts of all packages, last package first, stopping at the first failure.
    /// </summary>
    private async Task<bool> ExecuteCheckScripts(UpdatePackage[] packages, UpdateTask updateTask, bool sysUpdate,
        CancellationToken cancellationToken = default)
    {
        var ret = true;
        // сначала выполняем скрипты проверки установки пакетов
        for (var i = packages.Length - 1; i >= 0; i--)
        {
            // Each call passes a one-package array, so scripts disabled by a check script are
            // disabled only in that package.
            if (ret)
                ret = await InstallPackage(new[] { packages[i] }, updateTask, sysUpdate,
                    true, cancellationToken).ConfigureAwait(false);
            else
                break;
        }

        return ret;
    }

    /// <summary>
    /// Marks every script with this file name as disabled in the given packages; InstallPackage
    /// skips disabled scripts and logs why.
    /// </summary>
    void DisableScripts(string name, UpdatePackage[] packages)
    {
        foreach (var pack in packages)
            foreach (var script in pack.Scripts)
                if (script.FileName == name)
                    script.Enabled = false;
    }

    /// <summary>
    /// Installs the first package in the array, or with check set only its check scripts. Each
    /// script gets a fresh connection, a status check, an optional condition, resumption from the
    /// batch that failed last time, and execution by script type. Online runs then report the
    /// result for real installs.
    /// </summary>
    private async Task<bool> InstallPackage(UpdatePackage[] packages, UpdateTask updateTask, bool sysUpdate,
        bool check = false, CancellationToken cancellationToken = default)
    {
        var ret = true;
        var pack = packages.First();
        var dbAccess = _dbAccessFactory(updateTask.ConnectionSettings.DataSourceType);
        // Removing before adding keeps a single log subscription when this instance is reused
        // across calls.
        dbAccess.LogWriteEvent -= updateTask.LogWrite;
        dbAccess.LogWriteEvent += updateTask.LogWrite;
        dbAccess.SetStatusEvent += updateTask.SetStatus;

        if (!check)
            updateTask.LogWrite($"Выполнение пакета {pack.Title} ({pack.GetVerBuildByType_TVPair(updateTask.DbType).First()})", true);
            
        var path = "";
        // With check set only check scripts are visited; otherwise every script is, in list order.
        foreach (var script in pack.Scripts.Where(
            script => !check || script.ScriptType == UpdateScript.ScriptTypes.CheckScript))
        {
            if (!script.Enabled)
            {
                updateTask.LogWrite("Скрипт " + script.FileName + " пропущен так как был отключен в ходе выполнения.", false);
                continue;
            }

            // Compressed packages work in ../decompressed/<UniqueName>/<Guid> relative to the load
            // path; the path is set again for each script.
            if (!pack.Compressed)
            {
                path = Path.GetFullPath(pack.GetLoadPath());
            }
            else
            {
                path = Path.GetFullPath(pack.GetLoadPath() + "/../decompressed/" + updateTask.UniqueName + "/" + pack.Guid);
            }

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // A script needs either a service hash or a local hash; with neither the package
            // fails.
            if (string.IsNullOrEmpty(script.ScriptHash) &&
                string.IsNullOrEmpty(pack.GetScriptHash(script)))
            {
                updateTask.LogWrite($"Ошибка получения локального хеша скрипта: {script.FileName}. {pack.LastError}", false);
                ret = false;
                break;
            }

            if (script.ScriptType == UpdateScript.ScriptTypes.MetaScript ||
                script.ScriptType == UpdateScript.ScriptTypes.DataScript)
            {
                // A scheduled delay holds only data and meta scripts, and only when dependencies
                // were found or the task is an update.
                if (pack.DependenceFound ||
                    updateTask.Operation == UpdateTask.TaskOperationEnum.UpdateMode)
                {
                    // A null Delay gives a null TimeSpan, so the loop is skipped; cancellation
                    // also ends it.
                    var delay = updateTask.Delay - DateTime.Now;
                    while (delay?.TotalSeconds > 0 && !cancellationToken.IsCancellationRequested)
                    {
                        var mes = "";
                        // The unit word follows the last digit of the number: 1 takes the singular
                        // form, 2 to 4 the second form, anything else the plural. Example: 23
                        // hours ends in 3 and takes the second form.
                        if (delay?.Days > 0)
                            mes = $"{delay?.Days} {(delay?.Days.ToString().Last() is not ('1' or '2' or '3' or '4') ? "дней" : delay?.Days.ToString().Last() == '1' ? "день" : "дня")} ";
                        if (delay?.Hours > 0)
                            mes += $"{delay?.Hours} {(delay?.Hours.ToString().Last() is not ('1' or '2' or '3' or '4') ? "часов" : delay?.Hours.ToString().Last() == '1' ? "час" : "часа")} ";
                        if (delay?.Minutes > 0)
                            mes += $"{delay?.Minutes} {(delay?.Minutes.ToString().Last() is not ('1' or '2' or '3' or '4') ? "минут" : delay?.Minutes.ToString().Last() == '1' ? "минуту" : "минуты")} ";
                        if (delay?.Seconds > 0)
                            mes += $"{delay?.Seconds} {(delay?.Seconds.ToString().Last() is not ('1' or '2' or '3' or '4') ? "секунд" : delay?.Seconds.ToString().Last() == '1' ? "секунду" : "секунды")} ";

                        updateTask.LogWrite($"Отложенный запуск через {mes}...", false);
                        await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                        delay = updateTask.Delay - DateTime.Now;
                    }
                }
            }
            
            updateTask.LogWrite("Выполнение скрипта " + script.Title + " (" + script.FileName + ")", true);

            //Переподключение
            updateTask.LogWrite("Переподключение к БД " + updateTask.ConnectionSettings.DataBase, false);

            // Each script opens its own connection to the database named in the settings.
            using (var connection = await dbAccess.GetOpenConnectionAsync(updateTask.ConnectionSettings, cancellationToken)
                       .ConfigureAwait(false))
            {
                // Database parameters are set on every new connection before the script runs.
                if (ret)
                    ret = await dbAccess.InitDatabaseParametersAsync(updateTask.ConnectionSettings, connection,
                        cancellationToken).ConfigureAwait(false);

                if (ret)
                {
                    // Updates run the RMS repair before every script of non-export packages.
                    if (pack.PackageType != UpdatePackage.PackageTypeEnum.Export)
                        if (updateTask.Operation == UpdateTask.TaskOperationEnum.UpdateMode)
                            await dbAccess
                                .RmsRepairAsync(updateTask.ConnectionSettings, connection, cancellationToken)
                                .ConfigureAwait(false);

                    // Status is read only with update tracking, for non-addon packages, and for
                    // scripts that are not check or condition scripts; otherwise the script counts
                    // as not installed.
                    var scriptStatus = UpdateScript.ScriptStatus.ScriptNotInstalled;
                    if (sysUpdate &&
                        pack.PackageType != UpdatePackage.PackageTypeEnum.Addon &&
                        script.ScriptType != UpdateScript.ScriptTypes.CheckScript &&
                        script.ScriptType != UpdateScript.ScriptTypes.ConditionScript)
                        scriptStatus = await dbAccess.GetScriptStatusAsync(updateTask.ConnectionSettings, connection, script, pack, cancellationToken)
                            .ConfigureAwait(false);
                    // Any status below ScriptInstalled in the enum's order is treated as an error
                    // and stops the package.
                    if (scriptStatus < UpdateScript.ScriptStatus.ScriptInstalled)
                    {
                        updateTask.LogWrite($"Ошибка статуса скрипта {UpdateScript.ScriptStatus.ScriptStatusError}. " +
                                            $"Пакет {pack.Title}. Скрипт {script.Title}({script.FileName}). {dbAccess.LastError}", false);
                        ret = false;
                        break;
                    }

                    if (sysUpdate)
                    {
                        if (script.ScriptType == UpdateScript.ScriptTypes.MetaScript ||
                            script.ScriptType == UpdateScript.ScriptTypes.DataScript)
                        {
                            // A data or meta script already installed is recorded as skipped with
                            // index -1 and not run again.
                            if (scriptStatus == UpdateScript.ScriptStatus.ScriptInstalled)
                            {
                                updateTask.LogWrite("Скрипт уже устанавливался ранее, пропущен. " + script.FileName, true);
                                if (!await dbAccess.SetScriptStatusAsync(updateTask.ConnectionSettings, connection, script, UpdateScript.ScriptStatus.ScriptSkipped,
                                        pack.Build, -1, updateTask.UniqueName, pack.Guid, CancellationToken.None).ConfigureAwait(false))
                                {
                                    updateTask.LogWrite(dbAccess.LastError, false);
                                }

                                continue;
                            }
                        }
                    }

                    // Conditions are evaluated for regular scripts only; check and condition
                    // scripts provide the values used in them.
                    if (script.ScriptType != UpdateScript.ScriptTypes.ConditionScript &&
                        script.ScriptType != UpdateScript.ScriptTypes.CheckScript &&
                        !string.IsNullOrEmpty(script.Condition))
                    {
                        // Each condition or check script's Condition is used as a regex pattern
                        // and replaced by its result in quotes. Example: pattern "@ans" with
                        // result "1" turns "@ans = '1'" into "'1' = '1'". script.Condition is
                        // changed in place.
                        foreach (var cScript in pack.Scripts)
                        {
                            if (cScript.ScriptType == UpdateScript.ScriptTypes.ConditionScript ||
                                cScript.ScriptType == UpdateScript.ScriptTypes.CheckScript)
                            {
                                if (!string.IsNullOrEmpty(cScript.Condition))
                                {
                                    var regex = new Regex(cScript.Condition);
                                    script.Condition =
                                        regex.Replace(script.Condition, "'" + cScript.ConditionResult + "'");
                                }
                            }
                        }

                        // @wpid becomes the task's DbType. Example: "@wpid in (3,4)" with DbType 3
                        // becomes "3 in (3,4)".
                        var regex1 = new Regex("@wpid");
                        script.Condition = regex1.Replace(script.Condition, updateTask.DbType.ToString());

                        // The condition is checked as a query that returns 1 only when it holds.
                        var callCheck = "select 1 where " + script.Condition;

                        try
                        {
                            // No row yields null, which Convert.ToBoolean turns into false, so the
                            // script is skipped and recorded as skipped with index 0. A failing
                            // condition query is only logged, and the script runs anyway.
                            var check1 = Convert.ToBoolean(
                                await dbAccess.ExecuteScalarAsync(updateTask.ConnectionSettings, connection, null,
                                    CommandType.Text, callCheck, cancellationToken).ConfigureAwait(false));
                            if (!check1)
                            {
                                updateTask.LogWrite("Скрипт " + script.FileName + "  пропущен по условию " + script.Condition, false);
                                if (!await dbAccess.SetScriptStatusAsync(updateTask.ConnectionSettings, connection, script,
                                        UpdateScript.ScriptStatus.ScriptSkipped,
                                        pack.Build, 0, updateTask.UniqueName, pack.Guid, CancellationToken.None).ConfigureAwait(false))
                                {
                                    updateTask.LogWrite(dbAccess.LastError, false);
                                }

                                continue;
                            }
                        }
                        catch (Exception e)
                        {
                            updateTask.LogWrite("Некорректное условие. " + e.Message, false);
                        }
                    }

                    //Определяем стоп индекс для возможных батчей после которых случалась ошибка
                    int stopIdx = 0;
                    // With update tracking and no FullExec flag, a script that failed or was
                    // interrupted resumes from its stored batch count instead of starting over.
                    if (sysUpdate 
                        && !script.FullExec)
                    {
                        if (scriptStatus == UpdateScript.ScriptStatus.ScriptInstallError ||
                            scriptStatus == UpdateScript.ScriptStatus.ScriptInstallingStarted)
                        {
                            stopIdx = await dbAccess
                                .GetScriptGoCountAsync(updateTask.ConnectionSettings, connection, script, pack.Build,
                                    cancellationToken)
                                .ConfigureAwait(false);
                            if (stopIdx > 0)
                            {
                                updateTask.LogWrite($"Начало выполнения с {stopIdx} батча", true);
                            }
                        }
                    }

                    // Compressed scripts are unpacked into the working path before they run; a
                    // failed unpack stops the package.
                    var scrFullName = pack.GetLoadPath() + "/" + script.FileName;
                    if (pack.Compressed)
                    {
                        updateTask.LogWrite("Распаковка " + script.FileName, true);
                        // Data scripts unpack into a subfolder named after the file without ".fc".
                        if (script.ScriptType == UpdateScript.ScriptTypes.DataScript)
                            path += "/" + script.FileName.Substring(0, script.FileName.LastIndexOf(".fc", StringComparison.InvariantCultureIgnoreCase));
                        if (!Compressor.DecompressFile(scrFullName, path,
                                value => { updateTask.SetStatus($@"Распаковка {script.FileName} {value}"); }))
                        {
                            ret = false;
                            break;
                        }
                    }

                    updateTask.LogWrite("Выполнение " + script.FileName, true);
                    switch (script.ScriptType)
                    {
                        // Condition scripts read the whole .sql file and store the scalar result
                        // as text for later condition substitution.
                        case UpdateScript.ScriptTypes.ConditionScript:
                        {
                            var fs = new FileStream(path + "/" + script.FileName.Replace(".fc", ".sql"), FileMode.Open);
                            var sr = new StreamReader(fs,
                                script.Utf8 ? Encoding.UTF8 : Encoding.GetEncoding(1251));
                            var data = await sr.ReadToEndAsync().ConfigureAwait(false);
                            try
                            {
                                var condValue = await dbAccess.ExecuteScalarAsync(updateTask.ConnectionSettings, connection, null, CommandType.Text,
                                        data, cancellationToken)
                                    .ConfigureAwait(false);
                                script.ConditionResult = condValue.ToString();
                            }
                            catch (Exception e)
                            {
                                updateTask.LogWrite("Ошибка при выполнении скрипта условий. " + e.Message, false);
                                ret = false;
                            }

                            fs.Close();
                            sr.Close();
                            // Unpacked files of compressed non-export packages are deleted once
                            // read.
                            if (pack.Compressed && pack.PackageType != UpdatePackage.PackageTypeEnum.Export)
                                File.Delete(fs.Name);
                            break;
                        }
                        case UpdateScript.ScriptTypes.MetaScript:
                        {
                            FileStream? fs = null;
                            StreamReader? sr = null;
                            try
                            {
                                fs = new FileStream(path + "/" + script.FileName.Replace(".fc", ".sql"), FileMode.Open);
                                sr = new StreamReader(fs,
                                    script.Utf8 ? Encoding.UTF8 : Encoding.GetEncoding(1251));   
                            }
                            catch (Exception e)
                            {
                                updateTask.LogWrite("Ошибка открытия файла: " + script.FileName + ". " + e.Message, false);
                                ret = false;
                            }

                            // The install is marked started with the resume index before any batch
                            // runs, so an interruption is recorded.
                            if (sysUpdate)
                            {
                                if (!await dbAccess.SetScriptStatusAsync(updateTask.ConnectionSettings, connection,
                                        script, UpdateScript.ScriptStatus.ScriptInstallingStarted,
                                        pack.Build, stopIdx, updateTask.UniqueName, pack.Guid,CancellationToken.None).ConfigureAwait(false))
                                {
                                    updateTask.LogWrite(dbAccess.LastError, false);
                                }
                            }

                            //Накатываем скрипт поблочно
                            if (ret)
                            {
                                // The script is read in 1 MB character blocks. blockPercent is
                                // each block's share of 100: one block gets 100; 2.5 MB takes
                                // three blocks, about 33.3 each.
                                var bufferSize = 1024 * 1024; //1mb
                                var data = new char[bufferSize];
                                var lastBatch = "";
                                var batchesExecutedTotal = 0;
                                var newPercent = 0.0d;
                                double blockPercent;
                                // The remainder test rounds the block count up, so a partial last
                                // block counts as a block.
                                if (fs.Length <= bufferSize)
                                {
                                    blockPercent = 100;
                                }
                                else
                                {
                                    var tmpVal = fs.Length % bufferSize;
                                    if (tmpVal > 0)
                                        tmpVal = 1;
                                    blockPercent = 100d / (fs.Length / bufferSize + tmpVal);
                                }

                                var lastPercent = 0;
                                //Считываем блоки из файла
                                while (!sr.EndOfStream)
                                {
                                    //Формируем очередной блок данных на основе предыдущей строки
                                    var readed = await sr.ReadBlockAsync(data, 0, bufferSize).ConfigureAwait(false);
                                    // The incomplete last batch of the previous block is put in
                                    // front of the new text so no batch is cut at a block
                                    // boundary.
                                    var blockData = new string(data, 0, readed);
                                    blockData = lastBatch + blockData;

                                    // Until the end of the stream, the last batch is held back as
                                    // possibly incomplete and carried into the next block.
                                    var batches = await dbAccess.SplitScriptAsync(blockData, sr.EndOfStream, cancellationToken).ConfigureAwait(false);
                                    if (batches.Count > 0)
                                    {
                                        lastBatch = batches.Last();
                                        if (!sr.EndOfStream)
                                            batches.RemoveAt(batches.Count - 1);
                                    }

                                    //Определяем с какого элемента начинать выполнение
                                    int batchIdx = stopIdx - batchesExecutedTotal;
                                    // batchIdx is the resume point within this block. Example:
                                    // resume at 7 after 5 batches in earlier blocks with 4 here
                                    // gives batchIdx 2 and absolute index 7; batches 2 and 3 run.
                                    if (batchIdx < 0)
                                        batchIdx = 0;

                                    //Определяем текущий индекс смещения относительно общего количества батчей
                                    int currentIdx = batchesExecutedTotal + batchIdx;

                                    //Общее количество батчей
                                    batchesExecutedTotal += batches.Count;

                                    //Если нужно выполнять, что то выполняем
                                    if (stopIdx <= batchesExecutedTotal)
                                    {
                                        // Blocks that lie wholly before the resume point are only
                                        // counted, not run.
                                        double batchCoef = 0;
                                        if (batches.Count > 0)
                                        {
                                            // The shares of skipped batches are added up front.
                                            // Example: blockPercent 50 over 4 batches with
                                            // batchIdx 2 gives 12.5 per batch and adds 25.
                                            batchCoef = (float) blockPercent / batches.Count;
                                            if (batchIdx < batches.Count)
                                                newPercent += batchIdx * batchCoef;
                                            else
                                                newPercent += blockPercent;
                                        }

                                        while (batchIdx < batches.Count)
                                        {
                                            var batch = batches[batchIdx];
                                            if (!string.IsNullOrEmpty(batch.Trim()))
                                            {
                                                // The "--skiperrors" and "--ignoreerrors" markers
                                                // count only in a batch's first 100 characters,
                                                // ignoring case. Both let execution continue after
                                                // an error, and ignoreerrors also suppresses the
                                                // error log.
                                                var skiperrors = batch.Substring(0,
                                                    batch.Length > 100 ? 100 : batch.Length).ToLower().Contains("--skiperrors");
                                                var ignoreerrors = batch.Substring(0,
                                                    batch.Length > 100 ? 100 : batch.Length).ToLower().Contains("--ignoreerrors");

                                                var cancelled = false;
                                                // Cancellation is told apart from other errors,
                                                // because it always stops the script even when
                                                // errors may be skipped.
                                                Exception? batchError = null;
                                                try
                                                {
                                                    // Postgre batches run with function body checking
                                                    // turned off; CommandTimeout 0 is written into the
                                                    // shared settings, so it also applies to later
                                                    // commands.
                                                    if (updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.Postgre)
                                                        await dbAccess.ExecuteNonQueryAsync(updateTask.ConnectionSettings, connection,
                                                            CommandType.Text, "set check_function_bodies = false;",
                                                            cancellationToken).ConfigureAwait(false);
                                                    updateTask.ConnectionSettings.CommandTimeout = 0;
                                                    await dbAccess.ExecuteNonQueryAsync(updateTask.ConnectionSettings, connection,
                                                        CommandType.Text, batch, cancellationToken).ConfigureAwait(false);
                                                }
                                                catch (OperationCanceledException e)
                                                {
                                                    batchError = e;
                                                    cancelled = true;
                                                }
                                                catch (Exception e)
                                                {
                                                    batchError = e;
                                                }

                                                // On cancel the error status is stored with the
                                                // current batch index, after switching the
                                                // connection back to the target database, so a rerun
                                                // resumes at this batch.
                                                if (cancelled)
                                                {
                                                    if (sysUpdate)
                                                    {
                                                        await dbAccess.UseDatabaseAsync(updateTask.ConnectionSettings, connection,
                                                            CancellationToken.None, updateTask.ConnectionSettings.DataBase).ConfigureAwait(false);
                                                        if (!await dbAccess.UpdateScriptStatusAsync(updateTask.ConnectionSettings, connection,
                                                                script, UpdateScript.ScriptStatus.ScriptInstallError, pack.Build,
                                                                currentIdx, updateTask.UniqueName, pack.Guid,CancellationToken.None).ConfigureAwait(false))
                                                        {
                                                            updateTask.LogWrite(dbAccess.LastError, false);
                                                        }
                                                    }

                                                    ret = false;
                                                }
                                                else if (batchError != null)
                                                {
                                                    if (!ignoreerrors)
                                                    {
                                                        updateTask.LogWrite("----------------------------------", false);
                                                        updateTask.LogWrite("Ошибка при выполнении скрипта " + script.FileName, false);
                                                        updateTask.LogWrite(batchError.Message, false);
                                                        var tmpB = batches[batchIdx].Trim();
                                                        var tmpSplit = tmpB.Split('\n');
                                                        updateTask.LogWrite("----------------------------------", false);
                                                        updateTask.LogWrite(
                                                            $"Индекс батча: {currentIdx}. Первые 10 строк батча:", false);
                                                        updateTask.LogWrite("\n" +
                                                                            string.Join("\n",
                                                                                tmpSplit.Take(10)), false);

                                                        // For context, the log shows the previous batch, or
                                                        // the next one when the failing batch is first in
                                                        // the block.
                                                        if (batchIdx > 0 || batches.Count > 1)
                                                        {
                                                            if (batchIdx > 0)
                                                            {
                                                                tmpB = batches[batchIdx - 1].Trim();
                                                                updateTask.LogWrite("----------------------------------", false);
                                                                updateTask.LogWrite(
                                                                    "Первые 10 строк предыдущего батча:", false);
                                                            }
                                                            else
                                                            {
                                                                tmpB = batches[batchIdx + 1].Trim();
                                                                updateTask.LogWrite("----------------------------------", false);
                                                                updateTask.LogWrite(
                                                                    "Первые 10 строк следующего батча:", false);
                                                            }

                                                            tmpSplit = tmpB.Split('\n');
                                                            updateTask.LogWrite("\n" +
                                                                                string.Join("\n",
                                                                                    tmpSplit.Take(10)), false);
                                                        }
                                                        else
                                                        {
                                                            updateTask.LogWrite(
                                                                "Нет предыдущего и следующего батча.", false);
                                                        }
                                                    }

                                                    // Unless errors may be skipped, the failing batch's
                                                    // index is stored so a rerun starts there.
                                                    if (!(skiperrors || ignoreerrors || script.SkipErrors))
                                                    {
                                                        if (sysUpdate)
                                                        {
                                                            await dbAccess.UseDatabaseAsync(updateTask.ConnectionSettings, connection,
                                                                CancellationToken.None, updateTask.ConnectionSettings.DataBase).ConfigureAwait(false);
                                                            if (!await dbAccess.UpdateScriptStatusAsync(updateTask.ConnectionSettings, connection,
                                                                    script, UpdateScript.ScriptStatus.ScriptInstallError, pack.Build,
                                                                    currentIdx, updateTask.UniqueName, pack.Guid,CancellationToken.None).ConfigureAwait(false))
                                                            {
                                                                updateTask.LogWrite(dbAccess.LastError, false);
                                                            }
                                                        }

                                                        ret = false;
                                                    }
                                                }
                                            }

                                            if (!ret)
                                                break;

                                            newPercent += batchCoef;
                                            // The status is updated only when the whole percentage
                                            // changes.
                                            if ((int) newPercent != lastPercent)
                                            {
                                                updateTask.SetStatus($@"Выполнение скрипта {script.FileName} {(int) newPercent}%");
                                                lastPercent = (int) newPercent;
                                            }

                                            batchIdx++;
                                            currentIdx++;
                                        }

                                        if (!ret)
                                            break;
                                    }
                                }

                                //Запись результата выполнения батча
                                if (ret)
                                {
                                    // Success stores the total batch count, which later runs
                                    // compare against when deciding whether to resume.
                                    if (sysUpdate)
                                    {
                                        await dbAccess.UseDatabaseAsync(updateTask.ConnectionSettings, connection, 
                                            CancellationToken.None, updateTask.ConnectionSettings.DataBase).ConfigureAwait(false);
                                        if (!await dbAccess.UpdateScriptStatusAsync(updateTask.ConnectionSettings, connection, script,
                                                UpdateScript.ScriptStatus.ScriptInstalled, pack.Build, batchesExecutedTotal,
                                                updateTask.UniqueName, pack.Guid,CancellationToken.None).ConfigureAwait(false))
                                        {
                                            updateTask.LogWrite(dbAccess.LastError, false);
                                        }
                                    }
                                }
                            }

                            fs?.Close();
                            sr?.Close();
                            if (fs != null && pack.Compressed && pack.PackageType != UpdatePackage.PackageTypeEnum.Export)
                                File.Delete(fs.Name);
                            break;
                        }
                        // A check script first disables itself across the given packages, so the
                        // main pass logs it as disabled instead of asking the user again.
                        case UpdateScript.ScriptTypes.CheckScript:
                        {
                            DisableScripts(script.FileName, packages);
                            FileStream? fs = null;
                            StreamReader? sr = null;
                            try
                            {
                                fs = new FileStream(path + "/" + script.FileName.Replace(".fc", ".sql"), FileMode.Open);
                                sr = new StreamReader(fs,
                                    script.Utf8 ? Encoding.UTF8 : Encoding.GetEncoding(1251));
                            }
                            catch (Exception e)
                            {
                                updateTask.LogWrite("Ошибка чтения скрипта " + script.FileName + ". " + e.Message, false);
                                ret = false;
                            }

                            if (ret)
                            {
                                UpdatePackage.DisableScripts(script.FileName, packages);
                                var data = await sr.ReadToEndAsync().ConfigureAwait(false);
                                if (data.Length <= 0)
                                {
                                    updateTask.LogWrite("Нет данных для выполнения проверочного скрипта.", false);
                                    ret = false;
                                }
                                else
                                {
                                    try
                                    {
                                        // Column 0 of the first row decides: 0 asks the user with
                                        // columns 1 to 3 as message, yes and no; later rows supply
                                        // choice pairs from columns 1 and 2. Any other value means
                                        // no dialog.
                                        var dataSet = await dbAccess.ExecuteDataSetAsync(updateTask.ConnectionSettings, null,
                                            CommandType.Text, data, 1, cancellationToken).ConfigureAwait(false);
                                        var row = dataSet.Tables[0].Rows[0];
                                        if (int.Parse(row[0].ToString()) == 0)
                                        {
                                            if (row[1] == null)
                                            {
                                                updateTask.LogWrite("Не доступны данные с вопросом пользователю.", false);
                                                ret = false;
                                            }
                                            else
                                            {
                                                var listItems = new List<KeyValuePair<string, string>>();
                                                for (var i = 1; i < dataSet.Tables[0].Rows.Count; i++)
                                                {
                                                    listItems.Add(new KeyValuePair<string, string>(
                                                        dataSet.Tables[0].Rows[i][1].ToString()!,
                                                        dataSet.Tables[0].Rows[i][2].ToString()!));
                                                }

                                                var qItem = new UserQuery(updateTask.UniqueName, row[1].ToString()!,
                                                    row[2].ToString()!, row[3].ToString(), listItems);
                                                updateTask.AskQuery(qItem);
                                                // Without a condition, an answer other than 1 fails
                                                // the package; with one, the answer or the chosen
                                                // value becomes ConditionResult.
                                                if (string.IsNullOrEmpty(script.Condition))
                                                {
                                                    if (updateTask.UserQuery.UserAnswer != 1)
                                                    {
                                                        updateTask.LogWrite("Пользователь не согласен с условиями.", false);
                                                        ret = false;
                                                    }
                                                }
                                                else
                                                {
                                                    if (updateTask.UserQuery.ValueList.Count == 0)
                                                    {
                                                        script.ConditionResult =
                                                            updateTask.UserQuery.UserAnswer.ToString();
                                                    }
                                                    else
                                                    {
                                                        script.ConditionResult =
                                                            updateTask.UserQuery.ValueList[updateTask.UserQuery.UserIndex].Value;
                                                    }
                                                }

                                                //Вывод результатов в лог
                                                var messages = updateTask.UserQuery.Message.Split('\r', '\n');
                                                foreach (var m in messages)
                                                    updateTask.LogWrite(m, false);

                                                updateTask.LogWrite("Ответ пользователя: " + (updateTask.UserQuery.UserAnswer != 1
                                                    ? updateTask.UserQuery.BtNo
                                                    : updateTask.UserQuery.BtYes), false);
                                                if (listItems.Count > 0)
                                                    updateTask.LogWrite(
                                                        "Выбранное значение: " + updateTask.UserQuery.ValueList[updateTask.UserQuery.UserIndex].Key, false);
                                            }
                                        }
                                        else
                                        {
                                            updateTask.LogWrite("Диалог проверочного скрипта отключен", false);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        updateTask.LogWrite("Ошибка при выполнении проверочного скрипта. " + e.Message, false);
                                        ret = false;
                                    }
                                }
                            }
                            
                            fs?.Close();
                            sr?.Close();
                            if (fs != null && pack.Compressed && pack.PackageType != UpdatePackage.PackageTypeEnum.Export)
                                File.Delete(fs.Name);
                            break;
                        }
                        // A data script is marked started with index -1, imported by the
                        // DBMS-specific routine, and marked installed or failed.
                        case UpdateScript.ScriptTypes.DataScript:
                        {
                            if (sysUpdate)
                            {
                                if (!await dbAccess.SetScriptStatusAsync(updateTask.ConnectionSettings, connection, script, 
                                        UpdateScript.ScriptStatus.ScriptInstallingStarted, pack.Build, -1,
                                        updateTask.UniqueName, pack.Guid, CancellationToken.None).ConfigureAwait(false))
                                {
                                    updateTask.LogWrite(dbAccess.LastError, false);
                                }
                            }
                            
                            // Uncompressed data scripts read from a subfolder named after the file
                            // without ".fc", as compressed ones already do after unpacking.
                            if (!pack.Compressed)
                                path += @"/" + script.FileName.Substring(0,
                                    script.FileName.LastIndexOf(".fc", StringComparison.InvariantCultureIgnoreCase));

                            // && binds before ||: the import follows DbmsTypeFrom when it is set,
                            // and the target's own type when it is empty. A source of "mssql" uses
                            // ImportDataFromMAsync and "postgre" uses ImportDataFromPAsync.
                            if (string.IsNullOrEmpty(pack.DbmsTypeFrom) && updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.SqlServer || pack.DbmsTypeFrom?.ToLower() == "mssql")
                            {
                                ret = await dbAccess.ImportDataFromMAsync(updateTask, connection, path, script,
                                        cancellationToken)
                                    .ConfigureAwait(false);
                            }

                            if (string.IsNullOrEmpty(pack.DbmsTypeFrom) && updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.Postgre || pack.DbmsTypeFrom?.ToLower() == "postgre")
                            {
                                try
                                {
                                    ret = await dbAccess.ImportDataFromPAsync(updateTask, connection, path, script,
                                            cancellationToken)
                                        .ConfigureAwait(false);
                                }
                                catch (Exception e)
                                {
                                    updateTask.LogWrite(e.Message, false);
                                    updateTask.LogWrite(e.StackTrace, false);
                                    ret = false;
                                }
                            }

                            if (ret)
                            {
                                if (sysUpdate)
                                {
                                    if (!await dbAccess.SetScriptStatusAsync(updateTask.ConnectionSettings, connection, script,
                                            UpdateScript.ScriptStatus.ScriptInstalled, pack.Build, -1,
                                            updateTask.UniqueName, pack.Guid,CancellationToken.None).ConfigureAwait(false))
                                    {
                                        updateTask.LogWrite(dbAccess.LastError, false);
                                    }
                                }
                            }
                            else
                            {
                                updateTask.LogWrite(dbAccess.LastError, false);
                                if (sysUpdate)
                                {
                                    if (!await dbAccess.SetScriptStatusAsync(updateTask.ConnectionSettings, connection, script,
                                            UpdateScript.ScriptStatus.ScriptInstallError, pack.Build, -1,
                                            updateTask.UniqueName, pack.Guid,CancellationToken.None).ConfigureAwait(false))
                                    {
                                        updateTask.LogWrite(dbAccess.LastError, false);
                                    }
                                }
                            }

                            // For compressed packages the unpacked data folder is removed
                            // afterwards; failures are only logged.
                            if (pack.Compressed)
                            {
                                try
                                {
                                    if (!Utils.RemoveFolder(path))
                                    {
                                        updateTask.LogWrite("Не выполнено удаление временной директории на клиенте: " + path + ".", false);
                                    }
                                }
                                catch (Exception e)
                                {
                                    updateTask.LogWrite("Ошибка удаления временной директории на клиенте: " + path + ". " + e.Message, false);
                                }
                            }

                            break;
                        }
                        // Client scripts need zip files in the working path; meta.xml.zip
                        // describes the files, which are loaded into the database under a
                        // temporary name of "tmp_" plus 20 random characters.
                        case UpdateScript.ScriptTypes.Client:
                        {
                            if (Directory.GetFiles(path, "*.zip").Length != 0)
                            {
                                var metaInfo =
                                    Directory.GetFiles(path, "meta.xml.zip");
                                if (metaInfo.Length != 0)
                                {
                                    var metaA = metaInfo.First();
                                    var clientMeta = new ClientMeta(metaA);
                                    updateTask.LogWrite("Meta данные имя " + metaA + ", версия " + clientMeta.Version, false);
                                    var tmpName = "tmp_" + Utils.GetRandomString(20);
                                    var batch = await dbAccess.PrepareExportClientFileAsync(updateTask.ConnectionSettings,
                                        connection, tmpName,
                                        clientMeta, cancellationToken).ConfigureAwait(false);
                                    if (!string.IsNullOrEmpty(batch))
                                    {
                                        updateTask.LogWrite("Подготовка к выгрузке успешно завершена.", false);
                                        var lastPercent = 0;
                                        var idx = 0;
                                        while (idx < clientMeta.ClientFiles.Length)
                                        {
                                            updateTask.LogWrite(
                                                "Экспорт файла в базу данных: clientFile=" + clientMeta.ClientFiles[idx].Name + ";", false);
                                            // Files are exported in order and the first failure
                                            // stops the loop; FinishExportClientFileAsync still
                                            // runs afterwards.
                                            if (await dbAccess.ExportClientFileAsync(updateTask.ConnectionSettings, connection,
                                                    clientMeta.ClientFiles[idx], path, tmpName, batch, cancellationToken)
                                                .ConfigureAwait(false))
                                            {
                                                updateTask.LogWrite(
                                                    "Экспорт файла клиента clientFile=" + clientMeta.ClientFiles[idx].Name + " успешно завершен", false);
                                            }
                                            else
                                            {
                                                ret = false;
                                                break;
                                            }

                                            // Progress is measured before the current file counts,
                                            // so the status never reaches 100 inside this loop.
                                            var progressPercent = (float) idx / clientMeta.ClientFiles.Length * 100;
                                            if ((int) progressPercent != lastPercent)
                                            {
                                                lastPercent = (int) progressPercent;
                                                updateTask.SetStatus($@"Выполнение скрипта {script.FileName} {lastPercent}%");
                                            }

                                            idx++;
                                        }

                                        //Собираем файл в БД
                                        await dbAccess.FinishExportClientFileAsync(updateTask.ConnectionSettings,
                                                connection, tmpName,
                                                clientMeta, cancellationToken)
                                            .ConfigureAwait(false);
                                    }
                                    else
                                    {
                                        updateTask.LogWrite(dbAccess.LastError, false);
                                        ret = false;
                                    }
                                }
                            }
                            else
                            {
                                updateTask.LogWrite("Нечего устанавливать. Файлы клиента не найдены.", false);
                                ret = false;
                            }

                            // The working path is removed after client scripts whatever the
                            // result; a failed removal is only logged.
                            if (!Utils.RemoveFolder(path))
                            {
                                updateTask.LogWrite("Не выполнено удаление временной директории на клиенте: " + path + ".", false);
                            }

                            break;
                        }
                    }
                }

                connection.Close();
            }

            if (!ret)
                break;
        }

        // The last working path of compressed non-export packages is removed recursively once all
        // scripts are done.
        if (pack.Compressed && pack.PackageType != UpdatePackage.PackageTypeEnum.Export && !string.IsNullOrEmpty(path))
        {
            Directory.Delete(path, true);
        }

        // Online real installs report the result for the package GUID: 1 for success, and 0 for
        // failure unless the run was cancelled.
        if (!check && updateTask.Online)
        {
            var dbmsType = updateTask.ConnectionSettings.DataSourceType == DataSourceTypes.Postgre ? 2 : 0;

            if (ret)
            {
                await GetSetupSrvApiClient().SendInstallInfo(pack.Guid, 1, dbmsType, cancellationToken).ConfigureAwait(false);
            }
            else if (!cancellationToken.IsCancellationRequested)
            {
                await GetSetupSrvApiClient().SendInstallInfo(pack.Guid, 0, dbmsType, cancellationToken).ConfigureAwait(false);
            }
        }

        return ret;
    }

    /// <summary>
    /// Finds the lowest version among local dependency-free update packages for the task's DBMS and
    /// returns "version:build". With no match the large starting values are returned.
    /// </summary>
    private string GetMinInstallVersionBuildOffline(UpdateTask updateTask, UpdatePackage[] packages)
    {
        var version = "99999.99999.99999.99999.99999.99999";
        var build = "99999";
        foreach (var pack in packages)
        {
            if (pack.DependencePairList.Count == 0
                && pack.PackageType == UpdatePackage.PackageTypeEnum.Update
                && string.Equals(pack.DbmsType, updateTask.DbmsTypeName, StringComparison.CurrentCultureIgnoreCase))
            {
                // First() throws when a matching package has no version for DbType.
                var ver = pack.GetVerByType_TVPair(updateTask.DbType).First();
                if (!string.IsNullOrEmpty(ver))
                {
                    // The build is only lowered together with a version that is lower or equal.
                    // Example: packages (3.0, 50) then (2.5, 70) give "2.5:50", because build 70
                    // is not lower than 50.
                    if (Utils.CompareVersions(version, ver) >= 0)
                    {
                        version = ver;
                        if (Utils.CompareNumericStrings(build, pack.Build) > 0)
                        {
                            build = pack.Build;
                        }
                    }
                }
            }
        }

        return version + ":" + build;
    }
}
