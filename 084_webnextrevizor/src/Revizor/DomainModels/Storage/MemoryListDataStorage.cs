namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// The list data of the user sessions in the memory of the host.
    /// </summary>
    public class MemoryListDataStorage : IListDataStorage
    {
    }
}
