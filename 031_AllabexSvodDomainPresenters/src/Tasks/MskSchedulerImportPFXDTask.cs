using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Base for the tasks that import the plan of financial and economic activity (PFXD) in the
    /// mode passed to the constructor, for the period the task names (<see cref="GetPeriod"/>).
    /// Where the data is taken from and its format are shown in no part, so a run refuses.
    /// </summary>
    public abstract class MskSchedulerImportPFXDTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps, MskImportMode mode)
        : SvodSchedulerTask<SendProtocolSettings>(deps)
    {
        protected MskImportMode Mode { get; } = mode;

        /// <summary>The period the import takes.</summary>
        public abstract Period GetPeriod();

        public override Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The source and the format of the PFXD import (" + Mode + ") are shown in no part");
        }
    }
}
