using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The editing of the rules of the control-sum group <see cref="GroupLink"/> in a spreadsheet.
    /// </summary>
    public class CheckSumsExcelEditIdentifier : IOutcomeIdentifier
    {
        public int GroupLink { get; set; }
    }
}
