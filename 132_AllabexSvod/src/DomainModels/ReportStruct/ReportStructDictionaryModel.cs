using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the dictionary of the report forms (the report generator): the list of the records of its entity.
    /// </summary>
    public class ReportStructDictionaryModel : BaseDictionaryModel
    {
        public ReportStructDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Delete the forms without asking.</summary>
        public bool ForceDelete { get; set; }
    }
}
