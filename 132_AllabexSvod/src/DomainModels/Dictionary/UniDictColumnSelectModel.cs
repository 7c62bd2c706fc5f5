using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The choice of the columns of a universal dictionary: reads the columns of the dictionary of a
    /// link (dbo.unidict_col_get) into the screen's info.
    /// </summary>
    public class UniDictColumnSelectModel : BaseModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public UniDictColumnSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>Reads the columns of the dictionary of the link into the info.</summary>
        public void LoadDictionaryColumns(UniDictColumnSelectInfo outcomeInfo, int dictionLink)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_col_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_link_diction", dictionLink.ToString() } }
            }, default, true).GetAwaiter().GetResult();
            outcomeInfo.Columns[dictionLink] = table;
        }
    }
}
