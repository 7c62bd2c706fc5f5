namespace Allabex.Revizor.DomainModels.Storage
{
    /// <summary>
    /// The list data of the user sessions in the NoSQL cache.
    /// </summary>
    public class NoSqlListDataStorage : IListDataStorage
    {
    }
}
