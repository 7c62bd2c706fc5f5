/*
 * Serves toolbar outcomes through a schema provider built by an injected factory from
 * SourceDocument. LoadOutcome checks the model and identifier, sets a flag bit on the identifier's
 * Visible value when UseLocalDict is set, and asks the provider for the toolbar with the client's
 * modification time. A null result becomes an outcome marked as not modified.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Web;
using Allabex.Json;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;

namespace Allabex.WebNext.Core.Controllers
{
    using ISchemaProvider = Allabex.Core.WebNext.Models.Providers.DocumentProviders.ISchemaProvider;

    /// <summary>
    /// Контроллер по работе c ToolbarOutcome
    /// </summary>
    public class ToolbarController : BaseController<ToolbarAdapter>
    {
        private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;

        private ISchemaProvider m_SchemaProvider;
        /// <summary>
        /// Created on first access from SourceDocument and kept for the rest of this controller
        /// instance, so the factory runs at most once per instance.
        /// </summary>
        private ISchemaProvider SchemaProvider =>
            m_SchemaProvider ??= m_schemaProviderFactory(SourceDocument);

        public ToolbarController(Func<string, ISchemaProvider> schemaProviderFactory,
            IProxy<ToolbarAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        {
            m_schemaProviderFactory = schemaProviderFactory;
        }


        /// <inheritdoc cref="ToolbarOutcome"/>
        /// <param name="requestDto">параметры загружаемого тулбара</param>
        /// <param name="cancellationToken">отмена выполнения задачи</param>
        public async Task<ActionResult<ToolbarOutcome>> LoadOutcome([FromBody] ToolbarRequestDto requestDto, CancellationToken cancellationToken = new())
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            ToolbarIdentifier identifier = requestDto.identifier;

            // A request with no identifier gets a 400 response before the schema provider is
            // created.
            if (identifier == null)
            {
                return BadRequest();
            }

            // Флаг "НЕ использовать справочник готовых полей" (ДФ) добавлен в Visible тулбара (ВЕБ)
            identifier.Visible |= identifier.UseLocalDict ? 0b_10_0000 : 0;


            // At this point Visible has bit 0b_10_0000 (32) set when UseLocalDict is true: a
            // Visible of 3 becomes 35, while 35 stays 35.
            ToolbarOutcome outcome =
                await SchemaProvider.GetToolbar(identifier, requestDto.modificationTime, cancellationToken);

            // A null toolbar is answered as an outcome with IsNotModified true instead of a null
            // body.
            return outcome ?? new ToolbarOutcome() { IsNotModified = true };
        }
    }
}
