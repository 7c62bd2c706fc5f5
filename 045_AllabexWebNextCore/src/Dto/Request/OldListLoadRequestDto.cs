/*
 * Requires a cache string; checkedSumm is nullable, and start and limit arrive as strings rather
 * than numbers.
 */
using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldListLoadRequestDto
    {
        [Required]
        public string cache { get; set; }

        public bool? checkedSumm { get; set; }

        public string start { get; set; }

        public string limit { get; set; }
    }
}
