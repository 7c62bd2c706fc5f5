/*
 * Request body for ValidateMultipleDocuments: RuleLink picks the rule set, DocLink and ObjCode
 * locate document fields data, and each FileDesc gives a link whose stored path can replace Path.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Allabex.WebNext.GZ.Dto.Request;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocValidationRequestDto
    {
        [Required]
        public int RuleLink { get; set; }
        public string? ObjCode { get; set; }
        public int DocLink { get; set; }
        [Required]
        public List<FileDesc> FilesDesc { get; set; } = null!;
    }

    public class FileDesc
    {
        [Required]
        public int Link { get; set; }
        [Required]
        public string Path { get; set; } = null!;
    }
}
