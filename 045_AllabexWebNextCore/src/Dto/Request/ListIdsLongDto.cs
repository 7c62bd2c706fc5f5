namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Records of an open list by their ids in the cache, with the columns to give.
    /// </summary>
    public class ListIdsLongDto : ListCacheRequestDto
    {
        public long[] recIds { get; set; }

        public string[] columns { get; set; }
    }
}
