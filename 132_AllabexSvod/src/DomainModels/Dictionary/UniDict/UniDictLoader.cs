using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// Finds a universal dictionary by its code in the main database (dbo.unidict_link_get);
    /// a link of 0 means no dictionary of the code.
    /// </summary>
    public class UniDictLoader
    {
        private readonly ISvodDataSourceProvider m_dataSourceProvider;
        private readonly LoadDataProxy m_loadDataProxy;

        public UniDictLoader(ISvodDataSourceProvider dataSourceProvider, LoadDataProxy loadDataProxy)
        {
            m_dataSourceProvider = dataSourceProvider;
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The link of the dictionary of the code (0: none).</summary>
        public async Task<int> GetDictionLinkAsync(string code, CancellationToken cancellationToken = default)
        {
            var dataSource = await m_dataSourceProvider.GetMainDataSourceAsync(cancellationToken).ConfigureAwait(false);
            var table = await m_loadDataProxy.GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_link_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_code", code } }
            }, cancellationToken).ConfigureAwait(false);
            return table.Rows.Count == 0 ? 0 : Convert.ToInt32(table.Rows[0]["link_diction"]);
        }
    }
}
