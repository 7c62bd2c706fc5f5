using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос данных для формирования диалога ввода остатка
    /// </summary>
    public class AccStateSchemaIdentifierRequestDto
    {
        /// <summary>
        /// Идентификатор запроса
        /// </summary>
        public AccStateSchemaIdentifier identifier { get; set; }
    }
}
