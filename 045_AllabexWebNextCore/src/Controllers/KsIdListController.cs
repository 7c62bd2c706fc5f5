/*
 * Serves a list through the shared list controller base with the KsId list adapter and the
 * document list identifier and outcome types; its behaviour comes from that base class and the
 * injected provider.
 */
using Allabex.Core.DomainObjects;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.List;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// The constructor only forwards its dependencies to the base and, unlike the error log
    /// controller, does not call SetSourceDocument on the provider.
    /// </summary>
    public class KsIdListController : ListBaseController<
    KsIdListAdapter,
    DocumentListIdentifier,
    DocumentListOutcome>
    {
        /// <summary>
        /// Contorllers constructor
        /// </summary>
        public KsIdListController(
            ListProvider<
                KsIdListAdapter,
                DocumentListIdentifier,
                DocumentListOutcome> listProvider,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(listProvider, loggerFactory, userSessionAccessor)
        {
        }
    }
}
