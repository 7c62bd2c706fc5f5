/*
 * Holds a single public Id string field and has no behaviour of its own.
 */
namespace Allabex.WebNext.Core.Cache
{
    public class CacheTable
    {
        public string Id;
    }
}
