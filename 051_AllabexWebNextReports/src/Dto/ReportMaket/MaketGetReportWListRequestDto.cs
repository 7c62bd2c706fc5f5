/*
 * Request data that pairs a report identifier with an optional document-list identifier, a mode
 * string and two nullable values.
 */
using System.ComponentModel.DataAnnotations;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Reports.Dto.ReportMaket;

public class MaketGetReportWListRequestDto
{
    /// <summary>
    /// Model validation rejects any request that has no identifier.
    /// </summary>
    [Required]
    public ReportIdentifier identifier { get; set; }

    public DocumentListIdentifier listIdentifier { get; set; }

    public string mode { get; set; }

    public bool? hasDesc { get; set; }

    public int? rosHash { get; set; }
}
