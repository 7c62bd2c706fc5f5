namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// The update data of the user sessions in the NoSQL cache.
    /// </summary>
    public class NoSqlUpdDataStorage : IUpdDataStorage
    {
    }
}
