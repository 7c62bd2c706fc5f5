using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.List;

namespace Allabex.Core.WebNext.Controllers.Lists;

/// <summary>
/// Base of a controller of a list of documents of one kind, opened and paged through its
/// <see cref="ListProvider{TAdapter,TIdentifier,TOutcome}"/>.
/// </summary>
public abstract class ListBaseController<TAdapter, TIdentifier, TOutcome> : BaseController
    where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
    where TIdentifier : DocumentListIdentifier
    where TOutcome : DocumentListOutcome, new()
{
    protected ListBaseController(BaseControllerDeps deps, ListProvider<TAdapter, TIdentifier, TOutcome> listProvider)
        : base(deps)
    {
        ListProvider = listProvider;
    }

    protected ListProvider<TAdapter, TIdentifier, TOutcome> ListProvider { get; }

    /// <summary>
    /// Texts of the progress of a list's load, sent to the client's pages over SignalR.
    /// </summary>
    protected IProgress<string> ProgressMessage
    {
        get
        {
            var progress = SignalR_Progress;
            return new Progress<string>(text => progress.Report(new Allabex.Core.Multithreading.ProgressInfo(text)));
        }
    }
}
