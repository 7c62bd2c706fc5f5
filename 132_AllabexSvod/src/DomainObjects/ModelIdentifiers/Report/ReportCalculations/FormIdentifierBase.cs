using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// The base of the identifiers of the screens opened for a form of a task (an output form, for one).
    /// </summary>
    public abstract class FormIdentifierBase : IOutcomeIdentifier
    {
    }
}
