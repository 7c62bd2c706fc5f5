namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Identifies what a model loads (an outcome) for a view.
    /// </summary>
    public interface IOutcomeIdentifier
    {
    }
}
