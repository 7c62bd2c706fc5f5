using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Schedule
{
    /// <summary>
    /// The model of the plan editor (the report group of the submission calendar, its PlanEditIdentifier); it holds the identifier it is opened for.
    /// </summary>
    public class PlanEditModel : BaseModel, IAsyncModel
    {
        public PlanEditModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }
    }
}
