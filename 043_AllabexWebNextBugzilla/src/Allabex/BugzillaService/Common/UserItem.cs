namespace Allabex.BugzillaService.Common;

/// <summary>
/// A user of the bug tracker.
/// </summary>
public class UserItem
{
    public int UserId { get; set; }

    /// <summary>
    /// Login (the e-mail address) at the tracker.
    /// </summary>
    public string LoginName { get; set; }

    public string RealName { get; set; }

    /// <summary>
    /// Id of the user in the directory the tracker takes its users from.
    /// </summary>
    public string ExternId { get; set; }
}
