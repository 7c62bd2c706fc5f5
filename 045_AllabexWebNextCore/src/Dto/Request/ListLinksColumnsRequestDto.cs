using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Records of an open list by their close codes (links), with the columns to give.
    /// </summary>
    public class ListLinksColumnsRequestDto : ListCacheRequestDto
    {
        public List<string> links { get; set; }

        public string[] columns { get; set; }
    }
}
