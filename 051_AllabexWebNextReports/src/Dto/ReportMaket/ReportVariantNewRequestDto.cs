/*
 * Same shape as the copy request: an integer link and a createOtbor flag.
 */
namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class ReportVariantNewRequestDto
    {
        public int link { get; set; }
        public bool createOtbor { get; set; }
    }
}
