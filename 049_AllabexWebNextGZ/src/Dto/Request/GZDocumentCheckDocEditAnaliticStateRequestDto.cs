/*
 * Request body pairing an integer link with an optional code string.
 */
#nullable enable

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentCheckDocEditAnaliticStateRequestDto
    {
        public int link { get; set; }
        public string? code { get; set; }
    }
}
