/*
 * Batch validation response that pairs each file link with its own validation result, while
 * success and reset describe the call as a whole.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZMultipleDocValidationResponceDto
    {
        public bool success { get; set; }
        public bool reset { get; set; } = false;
        public string? error { get; set; } = null;
        public List<FileValidationResult>? data { get; set; }
    }

    public class FileValidationResult
    {
        public long link { get; set; }
        public GZDocValidationResponceDto validation { get; set; } = null!;
    }
}
