using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the detalization of a cell of a report by the estimate (smeta): the list of the records of its entity.
    /// </summary>
    public class DetalizeReportCellBySmetaModel : BaseDictionaryModel
    {
        public DetalizeReportCellBySmetaModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
