using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the chat bot screen: it loads nothing of its own (the screen's view talks with the chat bot),
    /// it keeps the identifier it was opened for.
    /// </summary>
    public class ChatBotModel : BaseModel, IAsyncModel
    {
        public ChatBotModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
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
            throw new NotSupportedException("What the chat bot screen saves is shown in no part.");
        }
    }
}
