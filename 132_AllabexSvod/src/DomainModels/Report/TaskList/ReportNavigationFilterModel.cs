using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The filter of the report navigation (periods, forms, organizations to choose from): the records of its entity.
    /// </summary>
    public class ReportNavigationFilterModel : BaseDictionaryModel
    {
        public ReportNavigationFilterModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
