/*
 * Extends the session-id request with a dictionary of string keys to name lists.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.ReportEdit
{
    public class ReportEditBreakRequestDto : ReportEditSessionIdRequestDto
    {
        public Dictionary<string, List<string>> breakNamesDict { get; set; }
    }
}
