namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// The update data of the user sessions in the memory of the host.
    /// </summary>
    public class MemoryUpdDataStorage : IUpdDataStorage
    {
    }
}
