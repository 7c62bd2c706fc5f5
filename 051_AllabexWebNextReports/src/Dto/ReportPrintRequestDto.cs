/*
 * Request for printing a report. It holds the outcome and identifier, the summary document, report
 * and XML ids, other-database items, document links, the template link and name arguments, the
 * viewer, and whether to poll for completion.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    public class ReportPrintRequestDto
    {
        public ReportOutcome outcome { get; set; }
        public ReportIdentifier identifier { get; set; }
        public SummaryDocument summaryDocument { get; set; }
        public string rid { get; set; }
        public string xmlUid { get; set; }
        public List<VariousDbItem> variousDbItems { get; set; }
        public List<string> docLinks { get; set; }
        public int? linkTemplate { get; set; }
        public ShablonNameArgs shablonNameArgs { get; set; }
        public Viewer viewer { get; set; }
        public bool polling { get; set; }
    }
}
