using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// A model that loads and saves its data asynchronously for an async presenter.
    /// </summary>
    public interface IAsyncModel : IBaseModel
    {
        /// <summary>
        /// Identifier of what the model has loaded (null before it loads).
        /// </summary>
        IOutcomeIdentifier OutcomeIdentifier { get; }

        /// <summary>
        /// Loads the data of <paramref name="outcomeIdentifier"/> (null: loads again what it holds).
        /// </summary>
        Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default);

        /// <summary>
        /// Saves the model's data with <paramref name="saveParameters"/> (null: as it is).
        /// </summary>
        Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default);
    }
}
