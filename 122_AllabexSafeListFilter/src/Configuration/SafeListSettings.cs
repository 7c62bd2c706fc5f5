namespace Allabex.SafeListFilter.Configuration;

/// <summary>
/// Settings of the safe list (section "SafeListSettings").
/// </summary>
public class SafeListSettings
{
    /// <summary>
    /// Addresses of the trusted proxies, whose X-Forwarded-For is believed: single addresses
    /// ("10.0.0.5"), networks ("10.0.0.0/8") or ranges ("10.0.0.1-10.0.0.9").
    /// </summary>
    public List<string> SafeList { get; set; } = new List<string>();
}
