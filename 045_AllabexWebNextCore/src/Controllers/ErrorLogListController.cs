/*
 * Exposes a list of error records through the shared list controller base, using the document list
 * adapter, identifier and outcome types; the only local behaviour is choosing the provider's
 * source document.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.List;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер списка записей об ошибках
    /// </summary>
    public class ErrorLogListController : ListBaseController<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>
    {
        /// <summary>
        /// Source document key that the constructor hands to the list provider.
        /// </summary>
        private const string SOURCE_DOCUMENT = "error";

        /// <summary>
        /// Takes the session accessor before the logger factory, while the base call receives them
        /// in the opposite order.
        /// </summary>
        public ErrorLogListController(
            ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider,
            IUserSessionAccessor userSessionAccessor,
            ILoggerFactory loggerFactory) : base(listProvider, loggerFactory, userSessionAccessor)
        {
            // Configures the same provider instance the base keeps, so its source document is set
            // once the controller is constructed.
            listProvider.SetSourceDocument(SOURCE_DOCUMENT);
        }
    }
}
