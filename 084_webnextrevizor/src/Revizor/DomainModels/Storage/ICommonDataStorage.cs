namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// Storage of the common data of the user sessions.
    /// </summary>
    public interface ICommonDataStorage
    {
    }
}
