namespace Allabex.Core.WebNext.Controllers.Lists.Dto;

/// <summary>
/// Request of a page of a kept list: its key and the rows wanted.
/// </summary>
public class ListRefreshBaseRequestDto
{
    public string cache { get; set; }

    public long start { get; set; }

    public int limit { get; set; } = -1;
}
