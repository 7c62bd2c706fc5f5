/*
 * Holds the identifier a mass edit of a form's control-sum rules was opened with; FormLink reads
 * the form from it. ReloadAsync only replaces that identifier, and SaveAsync returns an empty
 * SvodSaveResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the mass editing of the control-sum rules of a form.
    /// </summary>
    public class CheckSumsMassEditRulesModel : BaseModel, IAsyncModel
    {
        public CheckSumsMassEditRulesModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The form whose rules are edited (0: the rules between documents).</summary>
        public int FormLink
        {
            // Gives 0 unless a CheckSumsIdentifier with a FormLink value has been stored, so 0
            // covers both the rules between documents and no identifier.
            get { return (OutcomeIdentifier as CheckSumsIdentifier)?.FormLink ?? 0; }
        }

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A reload passed null leaves the previous identifier in place.
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            // A cancelled token throws before any result is built.
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }
    }
}
