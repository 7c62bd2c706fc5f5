/*
 * Request whose only content is a SqliteCache object.
 */
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldListSqlCacheRequestDto
    {
        public SqliteCache cache { get; set; }
    }
}
