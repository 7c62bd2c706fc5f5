/*
 * Groups a SqliteCache with the filters and filtersUnion strings and an array of
 * DocumentListSorter, so a list can be filtered and sorted in one request.
 */
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.List;
using Allabex.WebNext.Core.Models;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldListFiltersAndSortRequestDto
    {
        public SqliteCache cache { get; set; }

        public string filters { get; set; }

        public string filtersUnion { get; set; }

        public DocumentListSorter[] sorters { get; set; }
    }
}
