using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос
    /// </summary>
    public class DocumentAnalyzeIdentifierRequestDto
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public DocumentAnalyzeIdentifier identifier { get; set; }
    }
}
