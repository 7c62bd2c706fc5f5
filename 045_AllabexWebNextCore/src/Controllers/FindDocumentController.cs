/*
 * Two POST-bound actions pass a request's identifier to a GetDocFilterAdapter through the proxy
 * supplied by the base controller. Each action first checks model binding, then builds command
 * arguments and awaits the adapter call inside AdapterProxy.ExecuteAsync. GetData returns the
 * loaded outcome unchanged, while FilterText returns only the StrList of the filter-condition
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{

    public class FindDocumentController : BaseController<GetDocFilterAdapter>
    {
        #region CTOR

        public FindDocumentController(IProxy<GetDocFilterAdapter> adapterProxy,
            ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(adapterProxy,
            loggerFactory, userSessionAccessor)
        {
        }
        
        #endregion CTOR
        
        public async Task<object> GetData([FromBody] GetDocFilterIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            // An invalid body returns early with ModelStateError's result, so no arguments are
            // built and the adapter is never called.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            
            var arguments = CreateCommandArguments();
            // The same cancellation token goes both to the adapter method and to the proxy call.
            return (await AdapterProxy.ExecuteAsync(
                a => a.LoadOutcomeAsync(
                    arguments, 
                    requestDto.identifier, 
                    cancellationToken), 
                    cancellationToken)
            );
        }
        public async Task<object> FilterText([FromBody] GetDocFilterIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            
            var arguments = CreateCommandArguments();
            // Unlike GetData, this action returns just the StrList property, not the whole result
            // object.
            return (await AdapterProxy.ExecuteAsync(
                a => a.GetFilterConditionAsync(
                    arguments, 
                    requestDto.identifier, 
                    cancellationToken), 
                cancellationToken)
            ).StrList;
        }
    }
}
