using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Schedule
{
    /// <summary>
    /// The model of a reminder (ReminderIdentifier): its outcome's tables are the reminder (Relation.REMINDERS) and its receivers (Relation.RECEIVERS).
    /// </summary>
    public class ReminderModel : BaseModel, IAsyncModel, IDisposable
    {
        public ReminderModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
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

        /// <summary>The reminder <paramref name="outcomeIdentifier"/> (its reminders and receivers tables, <see cref="Relation"/>).</summary>
        public Allabex.Core.DomainModels.IOutcomeInfo GetOutcomeInfo(IOutcomeIdentifier outcomeIdentifier)
        {
            throw new NotSupportedException("Where the reminders and their receivers are kept is shown in no part.");
        }

        /// <summary>The model holds nothing to free.</summary>
        public void Dispose()
        {
        }

        /// <summary>The order of the tables of a reminder's outcome.</summary>
        public enum Relation
        {
            REMINDERS = 0,
            RECEIVERS = 1
        }
    }
}
