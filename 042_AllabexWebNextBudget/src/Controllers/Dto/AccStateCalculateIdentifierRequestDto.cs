/*
 * Request body with a single property, identifier, that carries a CalculateAccStateIdentifier and
 * has no other logic.
 */
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Identifier расчета остатка
    /// </summary>
    public class AccStateCalculateIdentifierRequestDto
    {
        public CalculateAccStateIdentifier identifier { get; set; }
    }
}
