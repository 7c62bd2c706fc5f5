using System;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.Cache
{
    /// <summary>
    /// The cache of a dictionary: its rows as of a date (dbo.dictionary_cache_get), written back
    /// through dbo.dictionary_cache_save (the changed rows as XML, table tabDictionaryCache;
    /// the deleted ones as tabDictionaryCache_DELETED).
    /// </summary>
    public class DictionaryCacheModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryCacheModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The rows of the cache (after <see cref="LoadData"/>).</summary>
        public DataTable Data { get; private set; }

        /// <summary>Reads the rows of the cache <paramref name="linkCache"/> valid on <paramref name="date"/>.</summary>
        public void LoadData(int linkCache, DateTime date)
        {
            Data = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.dictionary_cache_get",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_cache", linkCache } },
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_date", date.ToString("s") } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>Writes the changed rows of the cache.</summary>
        public ISaveResult Save(object saveParameters)
        {
            var changes = Data?.GetChanges();
            if (changes == null)
                return new Allabex.Core.DomainObjects.SaveResult(false);
            changes.TableName = "tabDictionaryCache";
            var saveData = new DataSet { Tables = { changes } };
            SaveDataModel2.AddDeletedRows(saveData, changes);
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "DICTIONARY_CACHE",
                StoredProcedure = "dbo.dictionary_cache_save",
                SaveData = saveData
            }).GetAwaiter().GetResult();
            if (result.ErrorID == 0)
                Data.AcceptChanges();
            return result;
        }
    }
}
