using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// классификатор запросов на блокировку документов по дате (LockedDay)
    /// </summary>
    public class LockedDayIdentifierRequestDto
    {
        /// <summary>
        /// Wraps the locked day identifier under "identifier".
        /// </summary>
        public LockedDayIdentifier identifier { get; set; }
    }
}
