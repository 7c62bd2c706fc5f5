namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// The common data of the user sessions in the memory of the host.
    /// </summary>
    public class MemoryCommonDataStorage : ICommonDataStorage
    {
    }
}
