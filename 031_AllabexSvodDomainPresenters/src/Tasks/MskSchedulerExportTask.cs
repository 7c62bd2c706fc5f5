/*
 * Runs one export of the MSK export model as a scheduled task, with the export mode fixed by the
 * concrete subclass. It builds an identifier from that mode, an optional date from the settings,
 * the task node's name and its scheduled trigger's description. It then resolves the model for the
 * data source, builds it, and stores the export text as the task's result.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public abstract class MskSchedulerExportTask<TSettings>(SvodSchedulerTaskDeps<TSettings> deps, MskExportMode mode) 
        : SvodSchedulerTask<TSettings>(deps)
        where TSettings : DataSourceTaskSettings
    {

        private MskExportMode mode = mode;

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {

            // The date filter stays null unless the settings are a SendProtocolSettings, in which
            // case its OnDate is used.
            DateTime? dateFilter = (this.TaskSettings as SendProtocolSettings)?.OnDate;

            // Item must be a NodeData or the cast throws; only the first ScheduledTrigger counts,
            // and with none the Schedule is null.
            var trigger = ((NodeData)this.Item).Triggers.OfType<ScheduledTrigger>().FirstOrDefault();
            var idf = new MskExportIdentifier(mode, dateFilter)
            {
                TaskName = ((NodeData)this.Item).Name,
                Schedule = trigger?.Description
            };

            var model = await SvodStaticModelProvider
                .ResolveModelAsync<MskExportModel>(DataSource, idf, cancellationToken)
                .ConfigureAwait(false);
            await model.BuildAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            // The export runs only after BuildAsync completes, and its text replaces any earlier
            // ResultText.
            TaskState.ResultText = await model.ExportAsync(false, cancellationToken: cancellationToken).ConfigureAwait(false);

        }

    }

}
