namespace Allabex.SMEV.DomainModels.Tools;

/// <summary>
/// The filter of the records a report was made for; the data of a report's <see cref="Allabex.Core.DomainObjects.HtmlResult"/>.
/// </summary>
public class FilterResult
{
}
