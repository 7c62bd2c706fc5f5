/*
 * Request body carrying an optional data string and an optional password string.
 */
#nullable enable

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentEncryptParamsRequestDto
    {
        public string? data { get; set; }
        public string? password { get; set; }
    }
}
