namespace Allabex.Core.Data
{
    /// <summary>
    /// What an adapter loads for an identifier and a view shows.
    /// </summary>
    public interface IOutcome
    {
    }
}
