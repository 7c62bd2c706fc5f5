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
    private readonly ToolbarAdapter m_toolbarAdapter;

    public SchemaProvider(string sourceDocument, IMemoryCache cache, DocumentSettingsAdapter documentSettingsAdapter)
    {
        m_sourceDocument = sourceDocument;
        m_cache = cache;
        m_documentSettingsAdapter = documentSettingsAdapter;
    }

    public SchemaProvider(string sourceDocument, IMemoryCache cache, DocumentSettingsAdapter documentSettingsAdapter, ToolbarAdapter toolbarAdapter)
        : this(sourceDocument, cache, documentSettingsAdapter)
    {
        m_toolbarAdapter = toolbarAdapter;
    }

    /// <summary>
    /// The provider of the core source, for callers that take the schema provider without naming a
    /// source.
    /// </summary>
    public SchemaProvider(IMemoryCache cache, DocumentSettingsAdapter documentSettingsAdapter, ToolbarAdapter toolbarAdapter)
        : this("core", cache, documentSettingsAdapter, toolbarAdapter)
    {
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

    /// <summary>
    /// The toolbar is read anew on every call; it is not kept.
    /// </summary>
    public Task<ToolbarOutcome> GetToolbar(ToolbarIdentifier identifier, DateTime? modificationTime, CancellationToken cancellationToken)
    {
        return m_toolbarAdapter.LoadOutcomeAsync(identifier, cancellationToken);
    }

    private string SettingsKey(string objCode)
    {
        return $"schema|{m_sourceDocument}|settings|{objCode}";
    }
}
