using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.Save;

/// <summary> Класс описывает данные ответа из контроллера SaveController </summary>
public class SaveReportResponseDto
{
    /// <summary>
    /// True only when at least one link exists and there are no error messages; null lists count as
    /// failure.
    /// </summary>
    public bool Success => Links?.Count > 0 && ErrorMessages?.Count==0;
    public HtmlResult HtmlResult { get; set; }
    /// <summary>
    /// Setter is private, so callers add to this list rather than replace it.
    /// </summary>
    public List<int> Links { get; private set; } = new();
    public List<string> ErrorMessages { get; private set; } = new();
}
