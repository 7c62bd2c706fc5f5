/*
 * Request body holding two optional strings, beforeDoc and afterDoc.
 */
#nullable enable

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class CompareWordDocumentRequestDto
    {
        public string? beforeDoc { get; set; }
        public string? afterDoc { get; set; }
    }
}
