namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// Storage of the list data of the user sessions.
    /// </summary>
    public interface IListDataStorage
    {
    }
}
