using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.ReportSign;

/// <summary>
/// class обертка журнала ep, который хранит список файлов и объект report
/// </summary>
public class ReportSignSaveReportRequestDto
{
    /// <summary> массив файлов </summary>
    public List<string> files { get; set; }

    /// <summary> краткий объект отчета </summary>
    public ShortPrimaryServiceReportArguments shortArch { get; set; }
}
