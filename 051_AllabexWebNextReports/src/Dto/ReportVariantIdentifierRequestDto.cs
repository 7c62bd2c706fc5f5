/*
 * Identifies a report variant together with an optional user id and a list of new user ids.
 */
using System.Collections.Generic;
using Allabex.Reports.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Reports.Dto
{
    public class ReportVariantIdentifierRequestDto
    {
        public ReportVariantIdentifier identifier { get; set; }
        public int? userID { get; set; }
        public List<int> newUser { get; set; }
    }
}
