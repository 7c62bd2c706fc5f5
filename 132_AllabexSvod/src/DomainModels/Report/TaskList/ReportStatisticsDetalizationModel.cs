using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The list of the details behind a figure of the report statistics: the records of its entity.
    /// </summary>
    public class ReportStatisticsDetalizationModel : BaseDictionaryModel
    {
        public ReportStatisticsDetalizationModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
