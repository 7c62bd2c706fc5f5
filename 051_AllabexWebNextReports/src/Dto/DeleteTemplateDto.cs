using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Adds only a log message to the Outcome inherited from DataTemplateDto.
    /// </summary>
    public class DeleteTemplateDto : DataTemplateDto
    {
        /// <summary>
        /// Возвращает или задает информацию о текущей ошибке
        /// </summary>
        public string LogMessage { get; set; }
    }
}
