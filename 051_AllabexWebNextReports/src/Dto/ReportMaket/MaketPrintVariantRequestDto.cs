/*
 * Request naming a variant by integer link and object code; polling defaults to false.
 */
namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class MaketPrintVariantRequestDto
    {
        public int linkVariant { get; set; }
        public string objCode { get; set; }
        public bool? isList { get; set; }
        public bool polling { get; set; } = false;
    }
}
