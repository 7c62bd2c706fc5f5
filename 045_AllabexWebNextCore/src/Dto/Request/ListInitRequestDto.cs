using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Opening of a list: what to load, the list's id on the client, the sort to start with and the rows checked on the client.
    /// </summary>
    public class ListInitRequestDto
    {
        [Required]
        public DocumentListIdentifier identifier { get; set; }

        public string clientListId { get; set; }

        public DocumentListSorter[] sort { get; set; }

        /// <summary>
        /// The rows checked on the client (JSON array of objects of column values, e.g. [{"link":"5"}]).
        /// </summary>
        public string checkedOnClient { get; set; }

        /// <summary>
        /// Key of a list already open; empty to open a new one.
        /// </summary>
        public string cache { get; set; }
    }
}
