using System.Data;
using System.Linq;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Wiki
{
    /// <summary>
    /// The help articles (the entity it is opened with): the records of the base dictionary list; the
    /// file of an article is read from the server on demand (dbo.wiki_file_get) into its FILE_DATA.
    /// </summary>
    public class WikiModel : BaseDictionaryModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public WikiModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>Reads the file of the article of the link into its record.</summary>
        public void LoadFileByLinkItem(IBackgroundHandler backgroundHandler, int link)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.wiki_file_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_link", link.ToString() } }
            }, default, true).GetAwaiter().GetResult();
            var row = Data.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (int)r[CloseCode] == link);
            if (row == null || table.Rows.Count == 0)
                return;
            if (!Data.Columns.Contains("FILE_DATA"))
                Data.Columns.Add("FILE_DATA", typeof(byte[]));
            row["FILE_DATA"] = table.Rows[0]["file_data"];
            row.AcceptChanges();
        }
    }
}
