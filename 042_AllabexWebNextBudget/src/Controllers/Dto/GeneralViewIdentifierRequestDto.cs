using Allabex.Budget.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Identifier универсального просмотра остатков.
    /// </summary>
    public class GeneralViewIdentifierRequestDto
    {
        /// <summary>
        /// Wraps the general view identifier under "identifier".
        /// </summary>
        public GeneralViewIdentifier identifier { get; set; }
    }
}
