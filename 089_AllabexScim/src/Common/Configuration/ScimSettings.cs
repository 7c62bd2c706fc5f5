using Allabex.Authorization.Configuration;

namespace Allabex.Scim.Common.Configuration;

/// <summary>
/// Settings of the SCIM connector (section "Scim"): access and Basic credentials of the identity
/// manager, and whether the service calls are traced in the log.
/// </summary>
public class ScimSettings : AuthFilterSettings
{
    /// <summary>
    /// Log each call of the users and groups services with its duration.
    /// </summary>
    public bool Traced { get; set; }
}
