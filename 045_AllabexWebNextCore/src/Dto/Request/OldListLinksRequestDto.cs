/*
 * Request that pairs a cache string with an array of link strings.
 */
namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldListLinksRequestDto
    {
        public string cache { get; set; }

        public string[] links { get; set; }
    }
}
