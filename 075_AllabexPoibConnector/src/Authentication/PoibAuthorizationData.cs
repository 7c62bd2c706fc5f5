using Microsoft.AspNetCore.Authorization;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>
/// Сведения об авторизации пользователей ПОИБ.
/// </summary>
public class PoibAuthorizationData : IAuthorizeData
{
    /// <summary>
    /// Значения по умалчанию.
    /// </summary>
    public static PoibAuthorizationData Default = new PoibAuthorizationData
    {
        AuthenticationSchemes = "Poib"
    };
    
    /// <summary>
    /// Gets or sets the policy name that determines access to the resource.
    /// </summary>
    public string? Policy { get; set; }

    /// <summary>
    /// Gets or sets a comma delimited list of roles that are allowed to access the resource.
    /// </summary>
    public string? Roles { get; set; }

    /// <summary>
    /// Gets or sets a comma delimited list of schemes from which user information is constructed.
    /// </summary>
    public string? AuthenticationSchemes { get; set; }
}
