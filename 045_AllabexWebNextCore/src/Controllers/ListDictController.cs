using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.List;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Base of the controllers of dictionaries opened as lists (through the dictionary's list procedure)
    /// in the list cache.
    /// </summary>
    public abstract class ListDictController : ListBaseController<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome>
    {
        protected ListDictController(ListProvider<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome> listProvider, IUserSessionAccessor userSessionAccessor,
            ILoggerFactory loggerFactory, ModelProvider<GetDictionaryFromServiceModel> getDictionaryFromServiceModelProvider)
            : base(listProvider, loggerFactory, userSessionAccessor)
        {
            GetDictionaryFromServiceModelProvider = getDictionaryFromServiceModelProvider;
        }

        protected ModelProvider<GetDictionaryFromServiceModel> GetDictionaryFromServiceModelProvider { get; }

        /// <summary>
        /// Opens the dictionary of the request with the client's list id, parameters, checked rows,
        /// filters and sort.
        /// </summary>
        protected Task<ListResult> InitDictInner(ListDictInitRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            return ListProvider.Init(requestDto.identifier, requestDto.clientListId, requestDto.addInitParams, requestDto.checkedOnClient, requestDto.rou,
                requestDto.filters, requestDto.filtersUnion, requestDto.sort, cancellationToken);
        }
    }
}
