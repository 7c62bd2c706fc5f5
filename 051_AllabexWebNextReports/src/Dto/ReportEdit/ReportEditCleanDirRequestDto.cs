/*
 * Request carrying a directory string and a list of name strings.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.ReportEdit
{
    public class ReportEditCleanDirRequestDto
    {
        public string dir { get; set; }

        public List<string> names { get; set; }

    }
}
