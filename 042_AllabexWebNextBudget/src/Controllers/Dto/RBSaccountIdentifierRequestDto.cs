/*
 * Request wrapper with one member, identifier, which holds an RBSaccountIdentifier, and no other
 * logic.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Identifier РБС
    /// </summary>
    public class RBSaccountIdentifierRequestDto
    {
        public RBSaccountIdentifier identifier { get; set; }
    }
}
