using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// An adapter that loads the outcome named by an identifier.
    /// </summary>
    public interface IAsyncLoadingAdapter<in TIdentifier, TOutcome>
    {
        Task<TOutcome> LoadOutcomeAsync(TIdentifier identifier, CancellationToken cancellationToken = default);
    }
}
