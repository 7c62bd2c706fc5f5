using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// Keeps the models a job works with under their keys while it runs, so the screens and tasks
    /// that look for a model of a key (<see cref="ModelSeeker"/>) find it.
    /// </summary>
    public interface IModelDepot
    {
        /// <summary>
        /// Keeps <paramref name="model"/> under <paramref name="key"/>; <paramref name="owner"/>: who
        /// keeps it (null: the job itself).
        /// </summary>
        Task PutAsync(ModelKey key, object model, object owner, CancellationToken cancellationToken = default);

        /// <summary>Forgets the model kept under <paramref name="key"/>.</summary>
        Task RemoveAsync(ModelKey key, CancellationToken cancellationToken = default);
    }
}
