using Allabex.Reports.DomainObjects.Report;

namespace Allabex.WebNext.Reports.Dto
{
    public class ReportOtborRequestDto
    {
        public ReportOtbor otbor { get; set; }
        /// <summary>
        /// Nullable, so an omitted user id stays null and does not become zero.
        /// </summary>
        public int? userId { get; set; }
        /// <summary>
        /// Если -1 то берется не по ключу ренее сохраненый документ по ключу 'REPORT'
        /// </summary>
        public int? linkReport { get; set; }
    }
}
