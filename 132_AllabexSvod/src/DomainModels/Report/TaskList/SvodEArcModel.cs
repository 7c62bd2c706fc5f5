using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The list of the reports of the electronic archive: a report list (its reports loaded as the report list loads them).
    /// </summary>
    public class SvodEArcModel : ReportTaskListModel
    {
        public SvodEArcModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
