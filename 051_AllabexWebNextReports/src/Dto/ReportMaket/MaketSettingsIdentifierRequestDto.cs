/*
 * Wraps a single MaketSettingsIdentifier as the request body.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class MaketSettingsIdentifierRequestDto
    {
        public MaketSettingsIdentifier identifier { get; set; }
    }
}
