using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the creation and autofill of reports: the list of the records of its entity.
    /// </summary>
    public class ReportCreateAndAutofillModel : BaseDictionaryModel
    {
        public ReportCreateAndAutofillModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
