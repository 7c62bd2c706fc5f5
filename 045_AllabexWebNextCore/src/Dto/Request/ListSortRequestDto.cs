using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// New sort of an open list.
    /// </summary>
    public class ListSortRequestDto : ListCacheRequestDto
    {
        public DocumentListSorter[] sorters { get; set; }
    }
}
