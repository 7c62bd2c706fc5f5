/*
 * Loads a document's edit data for a request and prepares it against its schema before returning
 * it alongside the request's identifier. Both providers come from factories keyed by
 * SourceDocument. The schema provider is built on first use and cached for the controller
 * instance, while a fresh document provider is built on every access. LoadOutcome fetches the data
 * first, then passes it to the schema provider.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Dto.Request.EntityRequestModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    public class UsersTreeController : BaseController<UsersTreeAdapter>
    {
        private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;
        private readonly Func<string, IDocumentProvider> m_documentProviderFactory;
        private ISchemaProvider m_schemaProvider;

        /// <summary>
        /// The provider is cached after the first read, so later changes to SourceDocument do not
        /// reach it.
        /// </summary>
        private ISchemaProvider SchemaProvider => m_schemaProvider ??= m_schemaProviderFactory.Invoke(SourceDocument);
        /// <summary>
        /// Not cached: each read calls the factory again.
        /// </summary>
        private IDocumentProvider DocumentProvider => m_documentProviderFactory.Invoke(SourceDocument);

        public UsersTreeController(
            Func<string, ISchemaProvider> schemaProviderFactory,
            Func<string, IDocumentProvider> documentProviderFactory,
            IProxy<UsersTreeAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        {
            m_schemaProviderFactory = schemaProviderFactory;
            m_documentProviderFactory = documentProviderFactory;
        }

        public async Task<object> LoadOutcome([FromBody] EditDocRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Invalid input returns here, before either provider factory runs.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            DocumentEditOutcome outcome = await DocumentProvider.GetData(requestDto.identifier, string.Empty, default(DateTime?), cancellationToken);
            // The cast throws InvalidCastException unless the identifier is a DocumentIdentifier
            // at runtime. This step must follow GetData because it works on the returned outcome.
            await SchemaProvider.PrepareOutcomeDataSetAsync(((DocumentIdentifier)requestDto.identifier).ObjectCode, outcome, cancellationToken);
            return new
            {
                Outcome = outcome,
                Identifier = requestDto.identifier
            };
        }
    }
}
