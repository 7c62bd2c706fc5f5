using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу SvodParams контроллера ReportDataController
    /// </summary>
    public class SvodParamsRequestDto
    {
        public SvodForwardParams identifier { get; set; }
        /// <summary>
        /// Nullable, so an omitted noCheck stays null and differs from an explicit false.
        /// </summary>
        public bool? noCheck { get; set; }
    }
}
