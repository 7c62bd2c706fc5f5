namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request with records: their links, or pairs of object code and link.
/// </summary>
public class ListLinksRequestDto
{
    public List<string> links { get; set; }

    public List<string[]> values { get; set; }
}
