/*
 * Summation request with a SqliteCache, arrays of group, sub-total and sum field names, and a
 * clCode string.
 */
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldSummatorRequestDto
    {
        public SqliteCache cache { get; set; }

        public string[] groupFields { get; set; }

        public string[] subTotalFields { get; set; }

        public string[] sumFields { get; set; }

        public string clCode { get; set; }
    }
}
