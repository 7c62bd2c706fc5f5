namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Whether the platform caches data (lists, navigator) on the client side.
    /// </summary>
    public enum Caching
    {
        Disable = 0,

        Enable = 1
    }
}
