using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Storage;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The screens open now, as the presenters ask <see cref="PresenterProvider"/> for them (see
    /// <see cref="Allabex.Core.DomainControllers.Abstract.SimplePresenters.DomainProviderLookups"/>).
    /// </summary>
    public static class PresenterProviderLookups
    {
        extension(PresenterProvider)
        {
            /// <summary>The presenter of type <typeparamref name="T"/> that shows the model kept under <paramref name="key"/>; null when none does.</summary>
            public static Task<T> GetOpenedPresenterAsync<T>(IModelKey key, CancellationToken cancellationToken = default) where T : class
            {
                cancellationToken.ThrowIfCancellationRequested();
                return Task.FromResult(ModelSeeker.FindOwner<T>(key as ModelKey));
            }
        }
    }
}
