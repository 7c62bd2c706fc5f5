using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the databases (entity DICTIONARY_DATABASE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_DATABASE")]
    public class DictionaryDatabaseModel : BaseDictionaryModel
    {
        public DictionaryDatabaseModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
