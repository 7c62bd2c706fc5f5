using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A request on an open list, named by its key.
    /// </summary>
    public class ListCacheRequestDto
    {
        [Required]
        public string cache { get; set; }
    }
}
