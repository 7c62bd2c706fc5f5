using Allabex.Budget.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Budget.Controllers.Dto;

/// <summary>
/// Параметры идентификации выполняемой операции.
/// </summary>
public class DispenseLoadOutcomeRequestDto
{
    /// <summary>
    /// Wraps the splitting edit identifier under "identifier".
    /// </summary>
    public DispenseEditIdentifier identifier { get; set; }
}
