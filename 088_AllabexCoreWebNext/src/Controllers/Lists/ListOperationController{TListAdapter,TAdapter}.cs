using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.List;

namespace Allabex.Core.WebNext.Controllers.Lists;

/// <summary>
/// Base of a controller of operations on the checked rows of a kept list: the list is opened by its own
/// list controller; the operation's request names it (query "cache") and the object of its rows
/// (query "objCode"), and the operation runs on the controller's adapter.
/// </summary>
public abstract class ListOperationController<TListAdapter, TAdapter> : BaseAdapterController<TAdapter>
    where TListAdapter : DocumentListAdapter<DocumentListIdentifier, DocumentListOutcome>
{
    protected ListOperationController(AdapterControllerDeps<TAdapter> deps, ListProvider<TListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider)
        : base(deps)
    {
        ListProvider = listProvider;
    }

    protected ListProvider<TListAdapter, DocumentListIdentifier, DocumentListOutcome> ListProvider { get; }

    /// <summary>
    /// Key the kept list is stored under (query "cache").
    /// </summary>
    protected string Cache => Request.Query["cache"];

    /// <summary>
    /// Code of the object the list's rows are (query "objCode").
    /// </summary>
    protected string ObjCode => Request.Query["objCode"];

    /// <summary>
    /// The checked rows of the kept list.
    /// </summary>
    protected async Task<ListCheckedDto> GetChecked(CancellationToken cancellationToken = default)
    {
        var outcome = await ListProvider.GetCheckRecords(Cache, cancellationToken).ConfigureAwait(false);
        return new ListCheckedDto { CheckedTable = outcome.ToDataTable() };
    }
}
