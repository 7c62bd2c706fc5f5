using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// An adapter that loads an outcome synchronously, with the command arguments of the caller's
    /// database, for any outcome identifier.
    /// </summary>
    public interface ILoadingAdapter<TOutcome>
    {
        TOutcome LoadOutcome(CommandArguments arguments, IOutcomeIdentifier identifier);
    }
}
