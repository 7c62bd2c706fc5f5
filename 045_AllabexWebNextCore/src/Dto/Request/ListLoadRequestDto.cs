namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A page of an open list: from start (counted from 0), limit rows.
    /// </summary>
    public class ListLoadRequestDto : ListCacheRequestDto
    {
        public long start { get; set; }

        public int limit { get; set; }
    }
}
