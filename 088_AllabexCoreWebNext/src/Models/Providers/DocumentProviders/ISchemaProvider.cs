using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.WebNext.Models.Providers.DocumentProviders;

/// <summary>
/// Settings and forms of the objects of one source of documents (for example "core" or "gz"), kept
/// between requests so an object's settings are read from the database once.
/// </summary>
public interface ISchemaProvider
{
    /// <summary>
    /// Settings of the object. A kept copy is given when there is one and it has data (the object is
    /// registered) and useCacheIfData is set, or it has none and useCacheIfNodata is set; otherwise
    /// the settings are read anew and kept. modificationTime is the time of the client's copy.
    /// </summary>
    Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode, DateTime? modificationTime = null, bool useCacheIfData = true, bool useCacheIfNodata = false,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Drops what is kept of the object's form, so the next request for the document (docCode) of the
    /// record (link) builds it anew.
    /// </summary>
    void CleanEditSchema(string objCode, string docCode, string link);

    /// <summary>
    /// The toolbar of the object's list or form; modificationTime is the time of the client's copy.
    /// </summary>
    Task<ToolbarOutcome> GetToolbar(ToolbarIdentifier identifier, DateTime? modificationTime, CancellationToken cancellationToken);
}
