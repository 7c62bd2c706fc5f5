/*
 * Request wrapper holding one BaccountIdentifier in its identifier property, with no other members
 * or logic.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Identifier БС
    /// </summary>
    public class BaccountIdentifierRequestDto
    {
        public BaccountIdentifier identifier { get; set; }
    }
}
