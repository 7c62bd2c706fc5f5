using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The list of the reports kept in the cache of the client: a report list (its reports loaded as the report list loads them).
    /// </summary>
    public class ReportCacheModel : ReportTaskListModel
    {
        public ReportCacheModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
