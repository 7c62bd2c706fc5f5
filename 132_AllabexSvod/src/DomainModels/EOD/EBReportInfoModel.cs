using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the list of the reports sent to the Electronic Budget: the records of its entity.
    /// </summary>
    public class EBReportInfoModel : BaseDictionaryModel
    {
        public EBReportInfoModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
