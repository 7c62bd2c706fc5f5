using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Refresh of the records of an open list from the server: the list (what it loads) and the
    /// window of its rows to compare, from start, limit rows (-1: none).
    /// </summary>
    public class ListRefreshRequestDto : ListCacheRequestDto
    {
        [Required]
        public DocumentListIdentifier identifier { get; set; }

        public long start { get; set; } = -1;

        public int limit { get; set; } = -1;
    }
}
