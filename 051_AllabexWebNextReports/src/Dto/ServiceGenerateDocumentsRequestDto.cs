/*
 * Two strings that give the header alias and the header fields.
 */
namespace Allabex.WebNext.Reports.Dto
{
    public class ServiceGenerateDocumentsRequestDto
    {
        public string tHeadAlias { get; set; }
        public string tHeadFields { get; set; }
    }
}
