using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// идентификатор для страницы движения по БС.
    /// </summary>
    public class AccStateMoveIdentifierRequestDto
    {
        /// <summary>
        /// идентификатор для страницы движения по БС.
        /// </summary>
        public AccStateMoveIdentifier identifier { get; set; }
    }
}
