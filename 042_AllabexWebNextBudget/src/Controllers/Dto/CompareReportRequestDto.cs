using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос формирования отчета Cвод содержимого отчетов
    /// </summary>
    public class CompareReportRequestDto
    {
        /// <summary>
        /// Выходные данные отчета
        /// </summary>
        public ReportOutcome outcome { get; set; }
        /// <summary>
        /// Идентификатор
        /// </summary>
        public ReportIdentifier identifier { get; set; }
        /// <summary>
        /// Код шаблона объекта бюджета
        /// </summary>
        public string childCode { get; set; }
        /// <summary>
        /// Шаблон
        /// </summary>
        public string shablon { get; set; }
        /// <summary>
        /// Ключ отчета
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// Файл
        /// </summary>
        public string file { get; set; }
    }
}
