/*
 * Request body with an integer link, an optional code and an optional documCode.
 */
#nullable enable

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentCheckUseTemplateListRequestDto
    {
        public int link { get; set; }
        public string? code { get; set; }
        public string? documCode { get; set; }
    }
}
