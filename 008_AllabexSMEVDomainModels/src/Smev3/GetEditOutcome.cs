/*
 * Loads edit-form data for documents of one object code by resolving an "EDIT" model for each
 * link, with caching disabled and access checks off. A caller-supplied delegate can then turn each
 * loaded DataSet into an object. For one link the path is GetObjectAsync to GetDataAsync to
 * GetOutcomeDataAsync. For a list, the private GetDataAsync cleans the links, GetDataInternalAsync
 * loads them one after another, and the results come back keyed by link string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.SMEV.DomainModels.Tools;

namespace Allabex.SMEV.DomainModels.Smev3
{
    public class GetEditOutcome
    {
        /// <summary>
        /// Receives the caller's protocol, this instance's data source and the loaded DataSet,
        /// which is null when the model returned no outcome.
        /// </summary>
        public delegate Task<TObj> CreateObjectDelegate<TObj>(Protocol protocol, DataSource dataSource, DataSet data, CancellationToken cancellationToken);

        private readonly ModelProvider<DocumentEditModel> m_documentEditModelProvider;

        public GetEditOutcome(DataSource dataSource, string objCode, ModelProvider<DocumentEditModel> documentEditModelProvider)
        {
            // Only objCode is checked here; the data source and the model provider are stored as
            // given.
            if (string.IsNullOrEmpty(objCode)) throw new ArgumentNullException(nameof(objCode));

            m_documentEditModelProvider = documentEditModelProvider;
            DataSource = dataSource;
            ObjCode = objCode;
        }

        private DataSource DataSource { get; }
        public string ObjCode { get; }

        public async Task<DataSet> GetDataAsync(string link, CancellationToken cancellationToken)
        {
            return await GetOutcomeDataAsync(DataSource, ObjCode, link, cancellationToken).ConfigureAwait(false);
        }

        public async Task<T> GetObjectAsync<T>(Protocol parentProtocol, int link, CreateObjectDelegate<T> createObjectDelegate, CancellationToken cancellationToken = default)
        {
            var obj = default(T);

            // A zero or negative link skips loading and returns default(T), for example null for
            // reference types.
            if (link <= 0) return obj;

            if (!string.IsNullOrWhiteSpace(link.ToString()))
            {
                var data = await GetDataAsync(link.ToString(), cancellationToken).ConfigureAwait(false);
                obj = await createObjectDelegate(parentProtocol, DataSource, data, cancellationToken).ConfigureAwait(false);
            }

            return obj;
        }

        /// <summary>
        /// Result keys are the cleaned link strings, so duplicate and non-positive links produce no
        /// entry. For example, the list [5, 5, 0] yields one entry, keyed "5".
        /// </summary>
        public async Task<Dictionary<string, T>> GetObjectAsync<T>(Protocol parentProtocol, List<int> links, CreateObjectDelegate<T> createObjectDelegate, CancellationToken cancellationToken = default)
        {
            var linksString = links.Select(i => i.ToString()).ToList();
            var datas = await GetDataAsync(linksString, cancellationToken);

            var dict = new Dictionary<string, T>();
            foreach (var data in datas)
            {
                var obj = await createObjectDelegate(parentProtocol, DataSource, data.Value, cancellationToken).ConfigureAwait(false);
                // Add cannot hit a duplicate key because the links were made distinct before
                // loading.
                dict.Add(data.Key, obj);
            }

            return dict;
        }

        private async Task<Dictionary<string, DataSet>> GetDataAsync(List<string> links, CancellationToken cancellationToken)
        {
            // Checked again here because this path does not go through the constructor's argument
            // check.
            if (string.IsNullOrEmpty(ObjCode)) throw new ArgumentNullException(nameof(ObjCode));

            if (links == null || links.Count == 0) return new Dictionary<string, DataSet>();

            // Drops empty strings, parses the rest (a non-numeric string makes int.Parse throw
            // FormatException), drops values of zero or less and removes duplicates. For example,
            // ["5", "", "0", "5", "7"] becomes ["5", "7"].
            links = links
                .Where(s => !string.IsNullOrEmpty(s))
                .Select(int.Parse)
                .Where(i => i > 0)
                .Distinct()
                .Select(i => i.ToString())
                .ToList();

            var dictionary = await GetDataInternalAsync(DataSource, ObjCode, links, cancellationToken).ConfigureAwait(false);
            // Copies the concurrent result into a plain Dictionary for the caller.
            var newDict = new Dictionary<string, DataSet>(dictionary);

            return newDict;
        }

        private async Task<ConcurrentDictionary<string, DataSet>> GetDataInternalAsync(DataSource dataSource, string objCode, List<string> links, CancellationToken cancellationToken)
        {
            var dict = new ConcurrentDictionary<string, DataSet>();
            // Each link is awaited in turn, so loads run one at a time. TryAdd always succeeds
            // because the links are already distinct.
            foreach (var link in links)
            {
                var data = await GetOutcomeDataAsync(dataSource, objCode, link, cancellationToken).ConfigureAwait(false);
                dict.TryAdd(link, data);
            }

            return dict;
        }

        private async Task<DataSet> GetOutcomeDataAsync(DataSource dataSource, string objCode, string link, CancellationToken cancellationToken)
        {
            // NoCache makes each call read fresh data, and NoCheckAccess skips access filtering
            // for this read.
            var editIdentifier = new DocumentEditIdentifier(objCode, link) { NoCache = true, FilterData = { NoCheckAccess = true } };
            var editModel = m_documentEditModelProvider.ResolveModel(dataSource, "EDIT", editIdentifier);
            var outcome = await editModel.GetDataAsync(null, cancellationToken).ConfigureAwait(false);
            // A null outcome gives null data and does not throw.
            var data = outcome?.Data;

            return data;
        }
    }
}
