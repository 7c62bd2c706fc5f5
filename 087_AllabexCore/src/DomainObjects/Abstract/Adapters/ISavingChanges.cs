namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// Changes of an outcome that an adapter saves.
    /// </summary>
    public interface ISavingChanges
    {
    }
}
