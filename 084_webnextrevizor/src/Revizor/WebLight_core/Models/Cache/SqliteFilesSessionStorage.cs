namespace Allabex.Revizor.WebLight_core.Models.Cache
{
    /// <summary>
    /// Files of the user sessions in the SQL cache (SessionStorage "sql").
    /// </summary>
    public class SqliteFilesSessionStorage : IFilesSessionStorage
    {
    }
}
