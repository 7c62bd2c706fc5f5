using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Storage;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Finds an open screen's presenter of the class <typeparamref name="TPresenter"/> by the key its model
    /// is kept under (data source, entity, outcome identifier); the host that opens the screens gives it.
    /// </summary>
    public interface IUiSeeker<TPresenter>
    {
        /// <summary>
        /// The presenter of an open screen whose model key matches <paramref name="predicateKey"/>; null when
        /// no such screen is open.
        /// </summary>
        Task<TPresenter> FindPresenterAsync(Predicate<ModelKey> predicateKey, CancellationToken cancellationToken = default);
    }
}
