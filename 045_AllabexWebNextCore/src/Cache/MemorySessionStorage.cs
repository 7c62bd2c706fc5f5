namespace Allabex.WebNext.Core.Cache
{
    /// <summary>
    /// Session entries in the memory of the process (SessionStorage "nosql" with a memory NoSqlCache):
    /// the web core's memory storage, served under this host's interface.
    /// </summary>
    public class MemorySessionStorage : Allabex.Core.WebNext.Models.Cache.MemorySessionStorage, ISessionStorage
    {
    }
}
