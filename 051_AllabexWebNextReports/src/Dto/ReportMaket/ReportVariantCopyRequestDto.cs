/*
 * Request with an integer link and a createOtbor flag.
 */
namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class ReportVariantCopyRequestDto
    {
        public int link { get; set; }
        public bool createOtbor { get; set; }
    }
}
