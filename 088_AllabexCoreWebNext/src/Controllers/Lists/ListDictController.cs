using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Lists.Dto;
using Allabex.Core.WebNext.Models.List;

namespace Allabex.Core.WebNext.Controllers.Lists;

/// <summary>
/// Base of the controllers of dictionaries opened as lists (through the dictionary's list procedure).
/// </summary>
public abstract class ListDictController : ListBaseController<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome>
{
    protected ListDictController(BaseControllerDeps deps, ListProvider<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome> listProvider,
        ModelProvider<GetDictionaryFromServiceModel> getDictionaryFromServiceModelProvider)
        : base(deps, listProvider)
    {
        GetDictionaryFromServiceModelProvider = getDictionaryFromServiceModelProvider;
    }

    protected ModelProvider<GetDictionaryFromServiceModel> GetDictionaryFromServiceModelProvider { get; }

    /// <summary>
    /// Opens the dictionary of the request with the client's list id, checked rows, filters and sort.
    /// </summary>
    protected Task<ListResult> InitDictInner(ListDictInitRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        return ListProvider.Init(requestDto.identifier, requestDto.clientListId, requestDto.addInitParams, requestDto.checkedOnClient, requestDto.rou,
            requestDto.filters, requestDto.filtersUnion, requestDto.sort, cancellationToken, ProgressMessage);
    }
}
