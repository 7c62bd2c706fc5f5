using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.SaveProviders;

/// <summary>
/// Document save in three steps: save, control, then finalize. Only the last step returns a
/// SaveResult.
/// </summary>
public interface ISaveDocumentProvider
{
    /// <summary>
    /// Сохранение текущего документа
    /// </summary>
    /// <param name="documentSaveIdentifier"></param>
    /// <param name="cancellationToken"></param>
    Task<HtmlResult> SaveDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Контроль сохранения документа
    /// </summary>
    /// <param name="documentSaveIdentifier"></param>
    /// <param name="cancellationToken"></param>
    Task<HtmlResult> ControlDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Окончательное сохранение документа
    /// </summary>
    /// <param name="documentSaveIdentifier"></param>
    /// <param name="cancellationToken"></param>
    Task<SaveResult> FinalizeSaving(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken));
}
