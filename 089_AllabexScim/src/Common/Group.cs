namespace Allabex.Scim.Common;

/// <summary>
/// A user group of the application.
/// </summary>
public class Group
{
    /// <summary>
    /// Code of the group; the SCIM id.
    /// </summary>
    public string Code { get; set; }

    public string Name { get; set; }
}
