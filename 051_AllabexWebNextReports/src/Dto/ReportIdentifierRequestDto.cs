/*
 * Pairs a report identifier with an optional filter flag.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Reports.Dto
{
    public class ReportIdentifierRequestDto
    {
        public ReportIdentifier identifier { get; set; }
        public bool? filter { get; set; }
    }
}
