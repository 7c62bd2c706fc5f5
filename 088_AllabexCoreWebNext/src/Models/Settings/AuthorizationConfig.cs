namespace Allabex.Core.WebNext.Models.Settings;

/// <summary>
/// Settings of the authorization service: the service account used when a request brings no
/// credentials of its own.
/// </summary>
public class AuthorizationConfig
{
    /// <summary>Login of the service account.</summary>
    public string AuthorizationServiceAccountLogin { get; set; }

    /// <summary>Password of the service account.</summary>
    public string AuthorizationServiceAccountPassword { get; set; }
}
