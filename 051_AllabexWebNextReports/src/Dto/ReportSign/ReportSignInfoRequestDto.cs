using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.ReportSign;

/// <summary> class хранит dto данные запроса информации о файле отчёта </summary>
public class ReportSignInfoRequestDto
{
    /// <summary> Информация о файле </summary>
    public ResportSignParam fileInfo { get; set; }
}
