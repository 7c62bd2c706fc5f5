/*
 * Request body that carries a single XML string in the xml field.
 */
namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class XMLRequestDto
    {
        public string xml { get; set; }
    }
}
