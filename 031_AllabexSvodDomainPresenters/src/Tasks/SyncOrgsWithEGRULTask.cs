/*
 * Synchronises organizations flagged for checking with EGRUL and stores a protocol of the results.
 * Organizations are loaded from the dictionary, and those with is_check_egrul = 1 are processed
 * one at a time: an OrganizationModel is resolved, built and then asked to sync. All syncs share a
 * single protocol table, which is saved once at the end and only if it has rows. An exception from
 * any organization ends the run before anything is saved.
 */
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks;

/// <summary>
/// Задача синхронизации организаций с ЕГРЮЛ
/// </summary>
[TaskScheduler(
    "SyncOrgsWithEGRUL",
    "Синхронизация организаций с ЕГРЮЛ",
    "Синхронизация организаций с ЕГРЮЛ",
    new[] { typeof(ScheduledTrigger) },
    typeof(ServerJobSettings))]
public class SyncOrgsWithEGRULTask : SvodSchedulerTask<ServerJobSettings>
{
    private readonly LoadDataProxy m_loadDataProxy;
    private readonly SaveDataProxy m_saveDataProxy;
    private readonly ModelProvider<OrganizationModel> m_organizationModelProvider;

    public SyncOrgsWithEGRULTask(
        SvodSchedulerTaskDeps<ServerJobSettings> deps,
        LoadDataProxy loadDataProxy,
        SaveDataProxy saveDataProxy,
        ModelProvider<OrganizationModel> organizationModelProvider) : base(deps)
    {
        m_loadDataProxy = loadDataProxy;
        m_saveDataProxy = saveDataProxy;
        m_organizationModelProvider = organizationModelProvider;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        // Every sync call receives this same table, and its row count after the loop decides
        // whether the save happens.
        DataTable protocol = new DataTable { Columns = { "code", "result" } };

        var dataTable = await m_loadDataProxy.GetDictOrganizationsAsync(DataSource, cancellationToken: cancellationToken).ConfigureAwait(false);

        // идентификаторы организаций, по которым имеет смысл проверить сравнение в ЕГРЮЛ
        var organizationEgrulLinks = dataTable.Select("is_check_egrul = 1").Select(r => r.GetValue<int>("LINK_ORGANIZATION")).ToList();

        foreach (int organizationEgrulLink in organizationEgrulLinks)
        {
            var identifier = new OrganizationIdentifier
            {
                Link = organizationEgrulLink,
                HideMessages = true
            };

            // Each model is resolved with HideMessages set and built before its sync is called,
            // and this order is kept for every organization.
            var orgModel = m_organizationModelProvider.ResolveModel(DataSource, null, identifier, cancellationToken);
            await orgModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);
            await orgModel.SyncOrgWithEGRULAsync(protocol, cancellationToken);
        }

        if (protocol.Rows.Count > 0)
        {
            // The protocol table is wrapped in a new DataSet because the save call takes a data
            // set.
            await m_saveDataProxy.SaveEGRULSyncResultAsync(DataSource, new DataSet { Tables = { protocol } }, cancellationToken).ConfigureAwait(false);
        }
    }
}
