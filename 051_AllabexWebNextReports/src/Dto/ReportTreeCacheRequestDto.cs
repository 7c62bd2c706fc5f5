/*
 * Cache key plus tree and variant links, both integers.
 */
namespace Allabex.WebNext.Reports.Dto
{
    public class ReportTreeCacheRequestDto
    {
        public string cacheKey { get; set; }
        public int treeLink { get; set; }
        public int linkVar { get; set; }
    }
}
