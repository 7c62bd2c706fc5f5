/*
 * Lists of file names and report ids to clean up.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto
{
    public class ReportCleanRequestDto
    {
        public List<string> files { get; set; }
        public List<string> rids { get; set; }
    }
}
