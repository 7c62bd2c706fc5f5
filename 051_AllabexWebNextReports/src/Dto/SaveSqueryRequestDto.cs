/*
 * Query definition to save, with an optional owning variant link.
 */
using Allabex.Reports.DomainObjects.Report;

namespace Allabex.WebNext.Reports.Dto
{
    public class SaveSqueryRequestDto
    {
        public ReportSquery squery { get; set; }
        public int? ownerVariant { get; set; }
    }
}
