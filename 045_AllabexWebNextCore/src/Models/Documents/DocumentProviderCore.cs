using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.Models.Documents;

/// <summary>
/// The documents of the core source: a record of an object opened for editing on the session's database
/// (<see cref="DocumentEditAdapter"/>, the object's edit procedure), and the data sets of the client kept under a key in
/// the session storage, from which a load with that key is answered.
/// </summary>
public class DocumentProviderCore : IDocumentProvider
{
    private readonly UserSession m_userSession;
    private readonly DbAccessProvider m_dbAccessProvider;
    private readonly ISessionStorage m_sessionStorage;

    public DocumentProviderCore(IUserSessionAccessor userSessionAccessor, DbAccessProvider dbAccessProvider, ISessionStorage sessionStorage)
    {
        m_userSession = userSessionAccessor.UserSession;
        m_dbAccessProvider = dbAccessProvider;
        m_sessionStorage = sessionStorage;
    }

    public async Task<DocumentEditOutcome> GetData(DocumentEditIdentifier identifier, string cacheKey, DateTime? modificationTime, CancellationToken cancellationToken = default)
    {
        if (!string.IsNullOrEmpty(cacheKey) && await GetCache(m_userSession.ClientId, cacheKey, cancellationToken).ConfigureAwait(false) is { } cached)
            return new DocumentEditOutcome { Data = cached, Link = identifier.Link };

        IAdapterContext context = new AdapterContext(m_userSession.DataSource, m_dbAccessProvider);
        var outcome = await new DocumentEditAdapter(context, new DocumentSettingsAdapter(context)).LoadOutcomeAsync(identifier, cancellationToken).ConfigureAwait(false);
        if (!string.IsNullOrEmpty(cacheKey))
            await PutCache(outcome.Data, m_userSession.ClientId, cacheKey, cancellationToken).ConfigureAwait(false);
        return outcome;
    }

    public Task PutCache(DataSet data, string clientId, string key, CancellationToken cancellationToken = default)
    {
        return m_sessionStorage.PutAsync(clientId, key, data, cancellationToken);
    }

    public Task<DataSet> GetCache(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return m_sessionStorage.GetAsync<DataSet>(clientId, key, cancellationToken);
    }
}
