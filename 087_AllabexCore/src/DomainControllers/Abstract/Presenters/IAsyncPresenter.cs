using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.ViewStates;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// A presenter that its runner (<see cref="UiDataRunner{TPresenter}"/>) opens on a data source in a
    /// view context and then builds (loads) for an outcome identifier.
    /// </summary>
    public interface IAsyncPresenter : IPresenter
    {
        Task OpenAsync(DataSource dataSource, ViewContext viewContext, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken));

        Task BuildAsync(IOutcomeIdentifier outcomeIdentifier, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken));
    }
}
