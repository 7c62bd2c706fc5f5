using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// An adapter that loads the outcome named by an identifier synchronously, with the command
    /// arguments of the caller's database.
    /// </summary>
    public interface ILoadingAdapter<TOutcome, in TIdentifier>
    {
        TOutcome LoadOutcome(CommandArguments arguments, TIdentifier identifier);
    }
}
