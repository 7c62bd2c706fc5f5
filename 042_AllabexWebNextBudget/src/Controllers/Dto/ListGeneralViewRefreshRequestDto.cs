using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Lists.Dto;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос обновления данных таблицы результата универсального просмотра остатков.
    /// </summary>
    public class ListGeneralViewRefreshRequestDto: ListRefreshBaseRequestDto
    {
        /// <summary>
        /// Adds the general view identifier to the base list refresh request.
        /// </summary>
        public GeneralViewIdentifier identifier { get; set; }
    }
}
