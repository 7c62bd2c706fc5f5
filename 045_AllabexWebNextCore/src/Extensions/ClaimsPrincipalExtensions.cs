using System.Security.Claims;

namespace Allabex.WebNext.Core.Extensions
{
    /// <summary>
    /// What the web core reads from the signed-in user's claims.
    /// </summary>
    public static class ClaimsPrincipalExtensions
    {
        /// <summary>
        /// Claim of the sign-in that holds the client id.
        /// </summary>
        public const string CLIENT_ID_CLAIM = "clientId";

        /// <summary>
        /// Client id the sign-in carries; null when it carries none.
        /// </summary>
        public static string GetClientId(this ClaimsPrincipal principal)
        {
            return principal?.FindFirst(CLIENT_ID_CLAIM)?.Value;
        }
    }
}
