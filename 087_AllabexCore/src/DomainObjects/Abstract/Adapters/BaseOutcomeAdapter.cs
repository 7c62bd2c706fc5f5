namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// The base of the adapters that give the results (outcomes) of the domain commands, without
    /// access checks of their own.
    /// </summary>
    public abstract class BaseOutcomeAdapter : IAdapter
    {
    }
}
