namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// An identifier that merges another identifier into itself in its own way instead of the
    /// default merge.
    /// </summary>
    public interface IOverrideMergeIdentifiers
    {
        void MergeIdentifiers(IOutcomeIdentifier outcomeIdentifier);
    }
}
