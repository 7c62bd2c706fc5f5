namespace Allabex.BugzillaService.Common;

/// <summary>
/// A bug report of the tracker.
/// </summary>
public class BugModel
{
    /// <summary>
    /// Id the tracker gave the bug; 0 for a new one.
    /// </summary>
    public int BugId { get; set; }

    public short Product { get; set; }

    public int Component { get; set; }

    public int AssignedTo { get; set; }

    public int Reporter { get; set; }

    public string Version { get; set; }

    public DateTime Deadline { get; set; }

    /// <summary>
    /// Title of the bug.
    /// </summary>
    public string ShortDesc { get; set; }

    /// <summary>
    /// Description of the bug.
    /// </summary>
    public string LongDesc { get; set; }

    public string RepPlatform { get; set; }

    /// <summary>
    /// Priority "P1" (highest) to "P5".
    /// </summary>
    public string Priority { get; set; }

    /// <summary>
    /// Customer the bug was found at.
    /// </summary>
    public string Customer { get; set; }
}
