/*
 * Handles a batch replacement search by validating the request body, building command arguments
 * and handing the request's identifier to the adapter's GetDocumentAsync through the adapter
 * proxy. The resulting DocumentEditOutcome is returned as the response, and an invalid model state
 * is answered before any adapter call.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.Core.Dto.Response;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер, предназначенный для поиска групповых подстановок.
    /// </summary>
    public class BatchReplacementController : BaseController<BatchReplacementAdapter>
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="adapterProxy"></param>
        /// <param name="loggerFactory"></param>
        /// <param name="userSessionAccessor"></param>
        public BatchReplacementController(
            IProxy<BatchReplacementAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        { }

        /// <summary>
        /// Метод, предназначенный для поиска групповых подстановок.
        /// </summary>
        /// <returns></returns>
        public async Task<ActionResult<DocumentEditOutcome>> Get([FromBody] EditDocRequestDto request,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Checked first so that a request body that failed binding or validation never reaches
            // the adapter.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Arguments come from the base controller helper and are passed to the adapter
            // unchanged.
            var args = CreateCommandArguments();
            
            var identifier = request.identifier;

            // The two null arguments are passed to GetDocumentAsync as they are. The cancellation
            // token goes both to the adapter call and to the proxy execution.
            var outcome = await AdapterProxy.ExecuteAsync(a => a.GetDocumentAsync(args, identifier, null, null, cancellationToken), cancellationToken);

            // The outcome converts implicitly to ActionResult<DocumentEditOutcome> and becomes the
            // response value.
            return outcome;
        }
    }
}
