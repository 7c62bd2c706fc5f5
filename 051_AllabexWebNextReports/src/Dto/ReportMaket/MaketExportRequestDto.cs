/*
 * Request data for exporting a maket: a name, the user's report object, an export script, and the
 * otbor data.
 */
using Allabex.Core.DomainObjects.Report;

namespace Allabex.WebNext.Reports.Dto.ReportMaket;

public class MaketExportRequestDto
{
    public string name { get; set; }
    public ReportObjectUser report { get; set; }
    public string exportScript { get; set; }
    public Dictionary<string, int[]> otborsDict { get; set; }
    public List<ReportObjectSourceOtbor> foundOtbors { get; set; }
}
