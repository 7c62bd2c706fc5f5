using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Opening of a list: what to load, the list's id on the client, and the sort to start with.
    /// </summary>
    public class ListInitRequestDto
    {
        [Required]
        public DocumentListIdentifier identifier { get; set; }

        public string clientListId { get; set; }

        public DocumentListSorter[] sort { get; set; }

        /// <summary>
        /// Key of a list already open; empty to open a new one.
        /// </summary>
        public string cache { get; set; }
    }
}
