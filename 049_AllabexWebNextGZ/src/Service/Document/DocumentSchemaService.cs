/*
 * Fetches an object's edit schema or settings through two adapters that share one generic loading
 * helper. The helper asks the adapter for the outcome. When the adapter reports it unmodified, the
 * helper returns a new empty outcome carrying only IsNotModified = true instead of the loaded one.
 * Otherwise it stamps ModificationTime with local time whenever the caller gave no modification
 * time.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System.Text.Json.Nodes;

namespace Allabex.WebNext.GZ.Service.Document;

public class DocumentSchemaService
{
    private readonly DocumentSettingsAdapter m_documentSettingsAdapter;
    private readonly DocumentEditSchemaAdapter m_documentEditSchemaAdapter;
    public DocumentSchemaService(DocumentEditSchemaAdapter documentEditSchemaAdapter,
        DocumentSettingsAdapter documentSettingsAdapter)
    {
        m_documentEditSchemaAdapter = documentEditSchemaAdapter;
        m_documentSettingsAdapter = documentSettingsAdapter;
    }

    public async Task<DocumentEditSchemaOutcome> GetEditSchemaAsync(DocumentSchemaIdentifier identifier,
        DateTime? modificationTime = null, CancellationToken cancellationToken = default)
    {
        string objCode = identifier.ObjectCode;
        // Unlike GetSettingsAsync, a blank object code here is an error rather than an empty
        // result.
        if (string.IsNullOrWhiteSpace(objCode)) throw new ArgumentException(@"параметр ObjCode обязателен");

        return await GetSchemaInner<DocumentEditSchemaOutcome, DocumentEditSchemaAdapter>(identifier,
            m_documentEditSchemaAdapter, modificationTime, cancellationToken);
    }

    public async Task<DocumentSettingsOutcome> GetSettingsAsync(string objCode, DateTime? modificationTime = null,
        CancellationToken cancellationToken = default)
    {
        // A blank code skips the adapter and returns an empty outcome whose only set member is an
        // empty Properties.
        if (string.IsNullOrWhiteSpace(objCode)) return new DocumentSettingsOutcome { Properties = new() };

        DocumentSchemaIdentifier identifier = new(objCode);
        return await GetSchemaInner<DocumentSettingsOutcome, DocumentSettingsAdapter>(identifier,
            m_documentSettingsAdapter, modificationTime, cancellationToken);
    }

    private static async Task<TOutcome> GetSchemaInner<TOutcome, TAdapter>(DocumentSchemaIdentifier identifier,
        TAdapter adapter, DateTime? modificationTime, CancellationToken cancellationToken = default)
        where TOutcome : DomainObject, IVerifiedDomainObject, IOutcome, new()
        where TAdapter : BaseDocumentSchemaAdapter<TOutcome, DocumentSchemaIdentifier>
    {
        var outcome = await adapter.LoadOutcomeAsync(identifier, cancellationToken);
        if (outcome.IsNotModified)
        {
            // The loaded object is dropped; callers get a blank instance with just the
            // not-modified flag set.
            TOutcome outcomeNew = new();
            outcomeNew.IsNotModified = true;
            return outcomeNew;
        }

        // A time passed by the caller is not written anywhere; in that case the outcome keeps the
        // ModificationTime the adapter gave it.
        if (modificationTime == null)
        {
            outcome.ModificationTime = DateTime.Now;
        }

        return outcome;
    }
}
