using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the form a user writes to the support with. The form's fields live in its view; where the letter is
    /// sent and what it holds is shown in no part, so sending it refuses.
    /// </summary>
    public class UserContactFormModel : BaseModel, IAsyncModel
    {
        public UserContactFormModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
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

        /// <summary>Sends the letter to the support; "sent" when it has gone.</summary>
        public Task<string> SubmitMailAsync(CancellationToken cancellationToken)
        {
            throw new System.NotSupportedException("Where a user's letter to the support is sent, and what it holds, is shown in no part.");
        }
    }
}
