/*
 * Outcome of a report save, created through Ok or Error because its setters are private. Success
 * requires a Link other than -1 and an empty ErrorMessage.
 */
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.Save;

public class SaveReportResultDto
{
    public int Link { get; private init; } = -1;
    public string ErrorMessage { get; private init; } = "";
    public bool Success => Link != -1 && string.IsNullOrEmpty(ErrorMessage);
    
    public HtmlResult HtmlResult { get; private set; }
    
    public static SaveReportResultDto Ok(HtmlResult HtmlResult)
    {
        // If the HtmlResult's Link is -1, Success is still false.
        return new SaveReportResultDto { Link = HtmlResult.Link, HtmlResult = HtmlResult };
    }
    public static SaveReportResultDto Error(string errorMessage)
    {
        return new SaveReportResultDto { ErrorMessage = errorMessage };
    }
}
