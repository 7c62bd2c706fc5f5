/*
 * Loads a dictionary's records in one pass: an adapter context is built from the model's data
 * source and database access provider, a dictionary adapter with a settings adapter on that
 * context loads the outcome for the identifier, and only its data set is returned.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The records of a dictionary on the model's data source (the dictionary's list procedure of its
    /// document settings).
    /// </summary>
    public class GetDictionaryModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public GetDictionaryModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Unlike the document edit model, this leaves the model's Outcome unset and returns just
        /// the data set.
        /// </summary>
        public async Task<DataSet> GetDictionaryDataAsync(DictionaryIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // Both adapters share this context, so settings and records come from the same data
            // source.
            var context = new AdapterContext(DataSource, m_dbAccessProvider);
            var outcome = await new DictionaryAdapter(context, new DocumentSettingsAdapter(context))
                .LoadOutcomeAsync(identifier, cancellationToken).ConfigureAwait(false);
            return outcome.Data;
        }
    }
}
