using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Используется в PrintController
    /// </summary>
    public class GetDataRequestDto
    {
        /// <summary>
        /// Настройки отчета
        /// </summary>
        public Report.ReportControls reportControls;

        /// <summary>
        /// Тулбар под печать
        /// </summary>
        public string toolbarCode;

        /// <summary>
        /// Ссылка по которой перейдено(выбранная)
        /// </summary>
        public int varLink;
    }
}
