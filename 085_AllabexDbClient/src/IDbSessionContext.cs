namespace Allabex.DbClient
{
    /// <summary>
    /// What a database call of a session works with: the settings of the session's connection.
    /// </summary>
    public interface IDbSessionContext
    {
        ConnectionSettings ConnectionSettings { get; }
    }
}
