/*
 * Checks whether each file path reported by the dbo.rv_eds_sign_lost procedure still exists on the
 * upload service, and writes the missing ones back through the same procedure. The task resolves
 * the file loader and builds an UploadService client from the loader's connection settings and
 * credentials. It then loops: a Mode 0 call fetches the first result set, the rows are probed in
 * parallel, any missing rows are saved with Mode 2, and a Mode 1 call fetches the next set. The
 * loop stops when a call returns no rows, and the client is disposed in the finally block whatever
 * the outcome.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.Images.FileLoader.WebStorage;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.Adapters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities.Serialization;
using Allabex.Webservice.Client;
using Allabex.WCF.UploadService.Client;
using Allabex.Core.Configuration;

namespace Allabex.Svod.DomainPresenters.Tasks;

/// <summary>
/// Задача сверки файлов сервиса ПД и базы
/// </summary>
[TaskScheduler(
    "Svod.CheckFilesOnUploadService",
    "Проверка наличия файлов на сервисе ПД",
    "Проверка наличия файлов на сервисе ПД",
    new[] { typeof(ScheduledTrigger) },
    typeof(ServerJobSettings),
    Visible = false)]
public class CheckFilesOnUploadService:SvodSchedulerTask<ServerJobSettings>
{
    private readonly LoadDataProxy m_loadDataProxy;
    private readonly SvodImagesLoaderInitializer m_imagesLoaderInitializer;
    private readonly UserAgentProvider m_userAgentProvider;


    public CheckFilesOnUploadService(SvodSchedulerTaskDeps<ServerJobSettings> deps,  
        LoadDataProxy loadDataProxy, 
        SvodImagesLoaderInitializer imagesLoaderInitializer,
        UserAgentProvider userAgentProvider) : base(deps)
    {
        m_loadDataProxy = loadDataProxy;
        m_imagesLoaderInitializer = imagesLoaderInitializer;
        m_userAgentProvider = userAgentProvider;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // The resolved loader must be a FileLoaderService whose Settings are
        // WebStorageImagesSettings; with any other type the as casts give null and the next member
        // access throws a NullReferenceException.
        var fileLoader = await m_imagesLoaderInitializer.ResolveFileLoaderAsync(cancellationToken).ConfigureAwait(false) as FileLoaderService;
        var settings = fileLoader.Settings as WebStorageImagesSettings;
        // The platform certificate is written onto the loader's settings object before the client
        // is created from those same settings.
        settings.Certificate = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Certificate;
        WCF.UploadService.Client.UploadService client = new WCF.UploadService.Client.UploadService(settings.ConnectionParams, 0x40000, m_userAgentProvider.UserAgent, false)
        {
            Credentials = fileLoader.Credentials
        };
        try
        {
            // The same Step value goes with the first call and with every follow-up call in the
            // loop.
            int step = 1000;
            LoadDataIdentifier identifier = new LoadDataIdentifier
            {
                EntityID = "sign_test_1",
                StoredProcedure = "dbo.rv_eds_sign_lost",
                StoredProcedureIntParams = new() { { "Mode", 0 }, { "Step", step } }
            };
            // This result seeds the loop; if it has no rows the loop body never runs and the task
            // ends after disposing the client.
            var res = await m_loadDataProxy.GetDataTableAsync(DataSource, identifier, cancellationToken, true).ConfigureAwait(false);
            while (res.HasRows())
            {
                bool noUpdLink = false;
                if (res.HasRows())
                {
                    try
                    {
                        var lostedFiles = new ConcurrentBag<Tuple<object, object>>();
                        // MaxDegreeOfParallelism -1 leaves the number of concurrent probes
                        // unbounded, so FileExist on the one client is called from several threads
                        // at once, and the results are collected in a ConcurrentBag, which accepts
                        // concurrent Add calls.
                        Parallel.ForEach(res.Select(),
                            new ParallelOptions
                            {
                                MaxDegreeOfParallelism = -1
                            },
                            (dr, st, i) =>
                            {
                                if (!client.FileExist(dr["path"].ToString()))
                                {
                                    // Only link_sign and path are kept for each missing file, and
                                    // the bag's order follows thread completion rather than row
                                    // order.
                                    lostedFiles.Add(new Tuple<object, object>(dr["link_sign"], dr["path"]));
                                }
                            });
                        if (lostedFiles.Count > 0)
                        {
                            // Clone copies the result's columns without its rows. Rows.Add assigns
                            // values by position, so link_sign and path must be the first two
                            // columns of the result, in that order, and any further columns get
                            // their default values.
                            var lostedTable = res.Clone();
                            lostedTable.TableName = "lostedFiles";
                            foreach (var e in lostedFiles)
                            {
                                lostedTable.Rows.Add([e.Item1, e.Item2]);
                            }
                            var ds = new DataSet();
                            ds.Tables.Add(lostedTable);
                            var identifier2 = new SaveDataIdentifier2
                            {
                                EntityID = "sign_test_3",
                                SaveData = ds,
                                StoredProcedure = "dbo.rv_eds_sign_lost",
                                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "Mode", 2 } },
                            };
                            // The save runs only when at least one file was missing; if every file
                            // in a result set exists, the task skips straight to the next fetch.
                            await SaveDataModel2.SaveDataAsync(DataSource, identifier2, cancellationToken).ConfigureAwait(false);
                        }
                    }
                    catch
                    {
                        // The flag is set only on this path, which rethrows at once, so the
                        // exception leaves the task and the finally block disposes the client.
                        noUpdLink = true;
                        throw;
                    }
                    // Mode is 1 whenever this point is reached after a completed batch; the
                    // returned table replaces res and decides whether the loop runs again.
                    var identifier1 = new LoadDataIdentifier
                    {
                        EntityID = "sign_test_2",
                        StoredProcedure = "dbo.rv_eds_sign_lost",
                        StoredProcedureIntParams = new() { { "Mode", !noUpdLink ? 1 : 0 }, { "Step", step } }
                    };
                    res = await m_loadDataProxy.GetDataTableAsync(DataSource, identifier1, cancellationToken, true).ConfigureAwait(false);
                }
            }
        }
        finally
        {
            client?.Dispose();
        }
    }
}
