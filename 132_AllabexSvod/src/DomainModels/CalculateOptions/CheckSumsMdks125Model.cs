using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of the list of the control sums of MDKS 125: the records of its entity.
    /// </summary>
    [KnownEntityID("MDKS125")]
    public class CheckSumsMdks125Model : BaseDictionaryModel
    {
        public CheckSumsMdks125Model(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
