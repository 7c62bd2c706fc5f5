using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The list of the reports of the electronic archive: a report list (its reports loaded as the report list loads them).
    /// Its entity is the archive's (SVOD_EARC), by which the navigation finds the archive open.
    /// </summary>
    [KnownEntityID("SVOD_EARC")]
    public class SvodEArcModel : ReportTaskListModel
    {
        public SvodEArcModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
