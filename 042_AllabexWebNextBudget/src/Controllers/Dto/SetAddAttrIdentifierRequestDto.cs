/*
 * Request wrapper whose single identifier property carries a SetAddAttrIdentifier. It adds no
 * other members or logic.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto
{

    public class SetAddAttrIdentifierRequestDto
    {
        /// <summary>
        /// Идентификатор данных равновесия
        /// </summary>
        public SetAddAttrIdentifier identifier { get; set; }
    }
}
