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

        /// <summary>The data sources (by their link) the reports are created and autofilled from, as the screen picks them.</summary>
        public Allabex.Core.Collections.SerializableDictionary<int, Allabex.Core.Data.DataSource> DataSources { get; set; }
    }
}
