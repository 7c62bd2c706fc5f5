using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using System.Data;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The card of a universal dictionary of the flat presenter generation: the card of
    /// <see cref="UniDictItemModel"/>, with the list of all the dictionaries (dbo.unidict_tree_get).
    /// </summary>
    public class UniDictItemModel2 : UniDictItemModel
    {
        public UniDictItemModel2(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>All the universal dictionaries (link, code, name).</summary>
        public static DataTable GetAllDictionaryHierarchy(DataSource dataSource)
        {
            return new LoadDataProxy().GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_tree_get"
            }, default, true).GetAwaiter().GetResult();
        }
    }
}
