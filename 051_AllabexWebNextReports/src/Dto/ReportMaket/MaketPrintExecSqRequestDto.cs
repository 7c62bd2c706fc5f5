using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Reports.Dto.ReportMaket;

/// <summary> Каллекция параметров запроса для выполнения SQL-запроса для печати </summary>
public class MaketPrintExecSqRequestDto
{
    /// <summary>
    /// Inputs for running the print query: user report, identifier and summary document.
    /// </summary>
    public ReportObjectUser reportObjectUser { get; set; }
    public ReportIdentifier identifier { get; set; }
    public SummaryDocument summaryDocument { get; set; }
}
