using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the protocol of a check of the control sums of saved forms: the list of the records
    /// of the protocol and what the check was opened for.
    /// </summary>
    public class SavedFormCheckKSModel : BaseDictionaryModel
    {
        public SavedFormCheckKSModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>What the check was opened for.</summary>
        public new ReportCalculationsIdentifier OutcomeIdentifier => ((BaseModel)this).Identifier as ReportCalculationsIdentifier;

        /// <summary>
        /// The message the running check left about how far it is (<paramref name="value"/>: the flag its timer passes).
        /// Where a check of the control sums keeps its progress is shown in no part, so this refuses.
        /// </summary>
        public string GetBackGroundMessage(bool value)
        {
            throw new System.NotSupportedException("Where a check of the control sums keeps its progress is shown in no part.");
        }
    }
}
