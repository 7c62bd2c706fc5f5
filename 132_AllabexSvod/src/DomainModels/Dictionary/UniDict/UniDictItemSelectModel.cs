using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the rows of a universal dictionary to pick from: the rows of the dictionary the identifier names
    /// (dbo.unidict_row_get), else the records of the base dictionary list of the entity it is opened with.
    /// </summary>
    public class UniDictItemSelectModel : BaseDictionaryModel
    {
        public UniDictItemSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The identifier the list is opened with.</summary>
        public new UniDictItemSelectIdentifier OutcomeIdentifier => Identifier as UniDictItemSelectIdentifier;

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            if (OutcomeIdentifier != null && OutcomeIdentifier.DictionLink > 0)
            {
                identifier.StoredProcedure = "dbo.unidict_row_get";
                identifier.StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string> { { "v_link_diction", OutcomeIdentifier.DictionLink.ToString() } };
            }
            return identifier;
        }

        /// <summary>Keeps the model under its key (its type, data source, entity and the identifier it now has) where the screens find it.</summary>
        public void Store()
        {
            Allabex.Core.DomainModels.Storage.ModelSeeker.Store(
                new Allabex.Core.DomainModels.Storage.ModelKey(GetType(), DataSource, EntityID, OutcomeIdentifier), this);
        }

        /// <summary>
        /// Forgets the rows of the dictionary <paramref name="dictionLink"/> kept on the client for the
        /// date, budget, organisation and data source given. The loaders keep no such cache (the rows
        /// are read anew on each load), so there is nothing to forget.
        /// </summary>
        public static void ClearDictionaryStorage(int dictionLink, System.DateTime? date, int budgetLink, int organizationLink, int? dataSourceId)
        {
        }

        /// <summary>Clears the server's cache of the universal dictionary <paramref name="dictionLink"/>.</summary>
        public static void ClearUniDictCache(Allabex.Core.Data.DataSource dataSource, Allabex.Core.Multithreading.IBackgroundHandler bgHandler, int dictionLink,
            System.DateTime? date = null, int? budgetLink = null, int? organizationLink = null)
        {
            LoadDataModel.RaDictionCacheClear(dataSource, dictionLink, false);
        }
    }
}
