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

        /// <summary>
        /// Writes the client id into the sign-in (its first identity), replacing the one it carried.
        /// </summary>
        public static void SetClientId(this ClaimsPrincipal principal, string clientId)
        {
            var identity = (ClaimsIdentity)principal.Identity;
            var old = identity.FindFirst(CLIENT_ID_CLAIM);
            if (old != null)
            {
                identity.RemoveClaim(old);
            }
            identity.AddClaim(new Claim(CLIENT_ID_CLAIM, clientId));
        }
    }
}
