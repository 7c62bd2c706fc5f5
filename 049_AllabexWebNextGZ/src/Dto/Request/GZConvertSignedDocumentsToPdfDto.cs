/*
 * Request body with an integer docLink plus optional docCode and typeCode strings.
 */
#nullable enable

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZConvertSignedDocumentsToPdfDto
    {
        public int docLink { get; set; }
        public string? docCode { get; set; }
        public string? typeCode { get; set; }
    }
}
