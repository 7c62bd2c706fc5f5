/*
 * Request body naming a list of integer links with an object code and a mode code, plus optional
 * comment and rejectReason text.
 */
#nullable enable
using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentChangeAnalitCodeRequestDto
    {
        public List<int>? links { get; set; }
        public string? objCode { get; set; }
        public string? modeCode { get; set; }
        public string? comment { get; set; }
        public string? rejectReason { get; set; }
    }
}
