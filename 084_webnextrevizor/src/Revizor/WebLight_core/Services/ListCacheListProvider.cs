using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient.Interfaces;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// The web core's list engine as the modules' print providers and list operations read it on this host:
    /// the lists the client holds are opened by the core's list controllers into the list cache (their key,
    /// idCache, names the cache's session data, not the rows), so their rows and checked rows are read
    /// through the core's list provider.
    /// </summary>
    public class ListCacheListProvider<TAdapter, TIdentifier, TOutcome> : Allabex.Core.WebNext.Models.List.ListProvider<TAdapter, TIdentifier, TOutcome>
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        private readonly Allabex.WebNext.Core.List.ListProvider<TAdapter, TIdentifier, TOutcome> m_listProvider;

        public ListCacheListProvider(IUserSessionAccessor userSessionAccessor, IProxy<TAdapter> adapterProxy, ISessionStorage sessionStorage,
            Allabex.WebNext.Core.List.ListProvider<TAdapter, TIdentifier, TOutcome> listProvider)
            : base(userSessionAccessor, adapterProxy, sessionStorage)
        {
            m_listProvider = listProvider;
        }

        public override Task<SchemableRelationalOutcome> GetData(string cache, long start = 0, int limit = -1, CancellationToken cancellationToken = default)
        {
            return m_listProvider.GetData(cache, start, limit, cancellationToken);
        }

        public override Task<SchemableRelationalOutcome> GetCheckRecords(string cache, CancellationToken cancellationToken = default)
        {
            return m_listProvider.GetCheckRecords(cache, cancellationToken);
        }
    }
}
