/*
 * Accepts a JSON body holding a SetComboSourceIdentifier and stops with a model-state error if
 * binding or validation failed. Otherwise it builds per-request command arguments and runs the
 * adapter's LoadOutcomeAsync through the proxy, returning the resulting outcome object.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers
{
    public class SetComboSourceController : BaseController<SetComboSourceAdapter>
    {
        public SetComboSourceController(IProxy<SetComboSourceAdapter> adapterProxy,
                                        ILoggerFactory loggerFactory,
                                        IUserSessionAccessor userSessionAccessor) : base(adapterProxy, loggerFactory, userSessionAccessor)
        { }

        public async Task<object> GetComboSource([FromBody] SetComboSourceIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            // The check comes before the command arguments are built, so a request that fails
            // validation never reaches the adapter.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            var arguments = CreateCommandArguments();

            // The same cancellation token is passed to both the adapter call and the proxy, so an
            // aborted request can stop either stage.
            return await AdapterProxy.ExecuteAsync(adapter => adapter
                .LoadOutcomeAsync(arguments, requestDto.setComboSourceIdentifier, cancellationToken)
            , cancellationToken);
        }

        public class SetComboSourceIdentifierRequestDto
        {
            [JsonProperty]
            public SetComboSourceIdentifier setComboSourceIdentifier;
        }
    }
}
