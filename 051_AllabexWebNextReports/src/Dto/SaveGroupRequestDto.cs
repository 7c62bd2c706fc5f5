using Allabex.Core.Data;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу SaveGroup контроллера ReportVariantController
    /// </summary>
    public class SaveGroupRequestDto
    {
        public RelationalOutcome outcome { get; set; }
        /// <summary>
        /// Both links are nullable, so an omitted link stays null and does not become zero.
        /// </summary>
        public int? link { get; set; }
        public int? linkReport { get; set; }
    }
}
