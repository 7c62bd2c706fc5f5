using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The depot of the models of the application: it keeps them where <see cref="ModelSeeker"/>
    /// finds them.
    /// </summary>
    public class ModelDepot : IModelDepot
    {
        public Task PutAsync(ModelKey key, object model, object owner, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            ModelSeeker.Store(key, model, owner);
            return Task.CompletedTask;
        }

        public Task RemoveAsync(ModelKey key, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            ModelSeeker.Remove(key);
            return Task.CompletedTask;
        }
    }
}
