using System.Security.Claims;
using Allabex.Core.Configuration;
using Allabex.IdentityModel.Configuration;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Whether the request is authenticated, by which scheme, and whether the client has to be sent to
    /// the sign-in page of the authentication service.
    /// </summary>
    public class AuthenticationInfoDto
    {
        public AuthenticationInfoDto(bool isAuthenticated, ClaimsPrincipal principal, AuthenticationMethod authenticationMethod, string scheme, AuthorizationType authorizationType)
        {
            IsAuthenticated = isAuthenticated;
            Principal = principal;
            AuthenticationMethod = authenticationMethod;
            Scheme = scheme;
            AuthorizationType = authorizationType;
        }

        public bool IsAuthenticated { get; }

        public ClaimsPrincipal Principal { get; }

        /// <summary>
        /// Name of the authenticated user; null when not authenticated.
        /// </summary>
        public string UserName => IsAuthenticated ? Principal?.Identity?.Name : null;

        public AuthenticationMethod AuthenticationMethod { get; }

        /// <summary>
        /// Authentication scheme: the external provider's ("OpenIdConnect") or the cookie one.
        /// </summary>
        public string Scheme { get; }

        /// <summary>
        /// Ways of signing in the platform allows.
        /// </summary>
        public AuthorizationType AuthorizationType { get; }

        /// <summary>
        /// The user signs in at the external authentication service (OpenID Connect provider).
        /// </summary>
        public bool UseAuthenticationService => Scheme == "OpenIdConnect";

        /// <summary>
        /// The platform allows the old way of signing in through the authorization (security) service.
        /// </summary>
        public bool UseLegacyAuthorizationService => (AuthorizationType & AuthorizationType.SECURITY_SERVICE) != 0;

        /// <summary>
        /// The user is signed in under another account than the one offered at sign-in.
        /// </summary>
        public bool SuggestSwitchAccount { get; set; }
    }
}
