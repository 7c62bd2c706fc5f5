namespace Allabex.BugzillaService.Client;

/// <summary>
/// Settings of the bug tracker service (section "BugzillaService").
/// </summary>
public class BugzillaServiceSettings
{
    public const string NAME = "BugzillaService";

    /// <summary>
    /// Address of the service; without it the client is not registered.
    /// </summary>
    public string Url { get; set; }
}
