namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request for a list shown as a tree: the list's cache, the columns linking a row to its parent
/// (rkey, rup), the display pattern and the branch to read.
/// </summary>
public class TreeRequestDto
{
    public string cache { get; set; }

    public string rkey { get; set; }

    public string rup { get; set; }

    public string pattern { get; set; }

    /// <summary>
    /// The branch's own link; "0" for the root.
    /// </summary>
    public string linkSelf { get; set; }

    public string imageColName { get; set; }

    public string shownColumnName { get; set; }
}
