namespace Allabex.Revizor.WebLight_core.Models.Cache
{
    /// <summary>
    /// Files of the user sessions in the NoSQL cache (SessionStorage "nosql").
    /// </summary>
    public class NoSqlFilesSessionStorage : IFilesSessionStorage
    {
    }
}
