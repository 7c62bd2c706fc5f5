using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The editing of the rules of the control-sum group <see cref="GroupLink"/> by rows in a spreadsheet.
    /// </summary>
    public class CheckSumsExcelEditRIdentifier : IOutcomeIdentifier
    {
        public int GroupLink { get; set; }
    }
}
