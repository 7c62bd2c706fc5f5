/*
 * Prints OKUD forms to PDF on a schedule in three passes over one MskExportModel: current, old,
 * then new forms, all for the settings' OnDate. The model is resolved once, put into the model
 * depot under its own key, and built. The later passes reuse that same object by reloading it with
 * a new identifier instead of resolving a fresh model. Each pass's export text becomes one line of
 * a protocol, and the protocol becomes the task's result text.
 */
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;
using System.Text;
using Allabex.Core.DomainModels.Triggers;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler(
        type: "Svod.OnPreparePDF",
        label: "Предварительная печать ОКУД форм в формате PDF",
        description: "Предварительная печать ОКУД форм в формате PDF",
        triggersSources: [typeof(ScheduledTrigger)],
        settingsT: typeof(SendProtocolSettings))]
    public class OnPreparePDFTask : SvodSchedulerTask<SendProtocolSettings>
    {

        /// <summary>
        /// Set once by the constructor; it receives the model before the first build.
        /// </summary>
        private readonly IModelDepot m_modelDepot;

        public OnPreparePDFTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps, IModelDepot modelDepot)
            : base(deps)
        {
            m_modelDepot = modelDepot;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {

            var protocol = new StringBuilder();

            var rptIdf = new MskExportIdentifier(MskExportMode.ExportAllCurPDF, TaskSettings.OnDate);
            var model = await SvodStaticModelProvider.ResolveModelAsync<MskExportModel>(DataSource, rptIdf, cancellationToken);
            // The depot gets the model before BuildAsync, so the stored object is the one later
            // built and reloaded.
            await m_modelDepot.PutAsync(model.Key, model, null, cancellationToken).ConfigureAwait(false);
            await model.BuildAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            var res = await model.ExportAsync(false, cancellationToken: cancellationToken).ConfigureAwait(false);
            protocol.AppendLine(res);

            rptIdf = new MskExportIdentifier(MskExportMode.ExportAllOldPDF, TaskSettings.OnDate);
            // The reload swaps the identifier on the same model, and the export follows with no
            // separate BuildAsync call.
            await model.ReloadAsync(rptIdf, cancellationToken: cancellationToken).ConfigureAwait(false);
            res = await model.ExportAsync(false, cancellationToken: cancellationToken).ConfigureAwait(false);
            protocol.AppendLine(res);

            rptIdf = new MskExportIdentifier(MskExportMode.ExportAllNewPDF, TaskSettings.OnDate);
            await model.ReloadAsync(rptIdf, cancellationToken: cancellationToken).ConfigureAwait(false);
            res = await model.ExportAsync(false, cancellationToken: cancellationToken).ConfigureAwait(false);
            protocol.AppendLine(res);

            // The result lists the current, old and new passes in that order; if any pass throws,
            // this line is not reached and ResultText is left unset.
            TaskState.ResultText = protocol.ToString();

        }
    }
}
