/*
 * Save request extending the session-id request with a document code, report names and an
 * input-directory Guid.
 */
using System;
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.ReportEdit
{
    public class ReportEditSaveRequestDto : ReportEditSessionIdRequestDto
    {     
        public string documentCode { get; set; }
        public List<string> reportNames { get; set; }
        public Guid inputFileDir { get; set; }
    }
}
