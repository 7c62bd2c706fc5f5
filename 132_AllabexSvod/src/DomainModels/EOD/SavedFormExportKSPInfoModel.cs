using System;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the journal-information of an export of a saved form (KSP, GKU, AM, UBP, DEPR,
    /// BARS, as the operation code names it): the records of its entity.
    /// </summary>
    public class SavedFormExportKSPInfoModel : BaseDictionaryModel
    {
        public SavedFormExportKSPInfoModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The kind of the journal's data (1, 4-7: text; 2: a spreadsheet).</summary>
        public int Mode
        {
            get { throw new NotSupportedException("Which data kind each journal-information code stands for is not known."); }
        }
    }
}
