namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// Controller of the cache tree of the main window (the objects the application keeps in its
    /// local cache).
    /// </summary>
    public class CacheController
    {
    }
}
