namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// Storage of the update data of the user sessions.
    /// </summary>
    public interface IUpdDataStorage
    {
    }
}
