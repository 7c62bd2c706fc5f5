using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Microsoft.Extensions.Caching.Memory;

namespace Allabex.Core.WebNext.Models.Providers.DocumentProviders;

/// <summary>
/// Schema provider of a source of documents over the object registry (<see cref="DocumentSettingsAdapter"/>);
/// what it reads is kept in the memory cache of the web server under the source and object code.
/// </summary>
public class SchemaProvider : ISchemaProvider
{
    private readonly string m_sourceDocument;
    private readonly IMemoryCache m_cache;
    private readonly DocumentSettingsAdapter m_documentSettingsAdapter;

    public SchemaProvider(string sourceDocument, IMemoryCache cache, DocumentSettingsAdapter documentSettingsAdapter)
    {
        m_sourceDocument = sourceDocument;
        m_cache = cache;
        m_documentSettingsAdapter = documentSettingsAdapter;
    }

    public async Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode, DateTime? modificationTime = null, bool useCacheIfData = true, bool useCacheIfNodata = false,
        CancellationToken cancellationToken = default)
    {
        var key = SettingsKey(objCode);
        if (m_cache.TryGetValue(key, out DocumentSettingsOutcome kept) && (kept.ObjectAliases != null ? useCacheIfData : useCacheIfNodata))
            return kept;

        var settings = await m_documentSettingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(objCode), cancellationToken).ConfigureAwait(false);
        m_cache.Set(key, settings);
        return settings;
    }

    public void CleanEditSchema(string objCode, string docCode, string link)
    {
        m_cache.Remove(SettingsKey(objCode));
    }

    private string SettingsKey(string objCode)
    {
        return $"schema|{m_sourceDocument}|settings|{objCode}";
    }
}
