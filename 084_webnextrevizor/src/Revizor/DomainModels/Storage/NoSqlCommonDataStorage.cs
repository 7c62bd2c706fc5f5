namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// The common data of the user sessions in the NoSQL cache.
    /// </summary>
    public class NoSqlCommonDataStorage : ICommonDataStorage
    {
    }
}
