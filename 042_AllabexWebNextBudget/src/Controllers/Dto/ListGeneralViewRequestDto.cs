using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Lists.Dto;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос инициализации таблицы результата универсального просмотра остатков.
    /// </summary>
    public class ListGeneralViewRequestDto: ListInitBaseRequestDto
    {
        /// <summary>
        /// Adds the general view identifier to the base list init request.
        /// </summary>
        public GeneralViewIdentifier identifier { get; set; }
    }
}
