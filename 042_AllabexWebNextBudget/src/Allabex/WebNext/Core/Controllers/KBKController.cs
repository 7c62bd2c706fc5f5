/*
 * Exposes two endpoints that read the posted identifier and query the KBK dictionary adapter
 * supplied to the base controller: one loads an outcome, the other loads sums. Both follow the
 * same order: reject invalid model state, build command arguments from the base controller, then
 * run the adapter call through the domain proxy with the request's cancellation token.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    public class KBKController : BaseController<KBKController, DictionaryKBKAdapter>
    {
        public KBKController(DictionaryKBKAdapter outcomeAdapter, 
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(outcomeAdapter, loggerFactory, userSessionAccessor)
        {
        }

        public async Task<ActionResult<DocumentKBKSelectOutcome>> GetOpenData(
            [FromBody] KBKRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            // This check runs first, so an invalid body never reaches the adapter;
            // requestDto.identifier is read only after it passes.
            if (!ModelState.IsValid)
            {
                return base.ModelStateError();
            }

            var arguments = base.CreateCommandArguments();

            var res = await base.DomainProxy.ExecuteAsync(() =>
                OutcomeAdapter.LoadOutcomeAsync(
                    arguments,
                    requestDto.identifier,
                    cancellationToken),
                cancellationToken);

            return res;
        }
        /// <summary>
        /// Same flow as GetOpenData but calls LoadSumsAsync, and its return type is object, so
        /// either the error result or the proxy's result is returned unchanged.
        /// </summary>
        public async Task<object> DocBRLBOSums(
            [FromBody] KBKRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return base.ModelStateError();
            }

            var arguments = base.CreateCommandArguments();

            var res = await base.DomainProxy.ExecuteAsync(() =>
                OutcomeAdapter.LoadSumsAsync(
                    arguments,
                    requestDto.identifier,
                    cancellationToken),
                cancellationToken);

            return res;
        }
    }
}
