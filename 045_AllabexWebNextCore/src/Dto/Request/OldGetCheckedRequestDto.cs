/*
 * Requires a cache string, and also carries arrays of long ids checked and unchecked on the client
 * plus an idColumn name.
 */
using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldGetCheckedRequestDto
    {
        [Required]
        public string cache { get; set; }

        public long[] checkedOnClient { get; set; }

        public long[] uncheckedOnClient { get; set; }

        public string idColumn { get; set; }
    }
}
