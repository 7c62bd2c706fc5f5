using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the rows of a universal dictionary to pick from (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class UniDictItemSelectModel : BaseDictionaryModel
    {
        public UniDictItemSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The identifier the list is opened with.</summary>
        public new UniDictItemSelectIdentifier OutcomeIdentifier => Identifier as UniDictItemSelectIdentifier;
    }
}
