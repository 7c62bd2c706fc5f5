namespace Allabex.BugzillaService.Common;

/// <summary>
/// A comment added to a bug; a non-zero assignee or component, or a version, also changes the bug.
/// </summary>
public class BugCommentModel
{
    public int BugId { get; set; }

    public int Reporter { get; set; }

    public string LongDesc { get; set; }

    public int AssignedTo { get; set; }

    public int Component { get; set; }

    public string Version { get; set; }

    /// <summary>
    /// 1 when the comment is seen only by the tracker's staff.
    /// </summary>
    public int IsPrivate { get; set; }
}
