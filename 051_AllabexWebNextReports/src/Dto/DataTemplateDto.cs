using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Base of DeleteTemplateDto and TemplateShablonDto, which both carry this Outcome.
    /// </summary>
    public class DataTemplateDto
    {
        /// <summary>
        /// Описывает результат, возвращаемый действиями контроллера Шаблонизатор печатных форм TemplateManagerController
        /// </summary>
        public TemplateManagerOutcome Outcome { get; set; }
    }
}
