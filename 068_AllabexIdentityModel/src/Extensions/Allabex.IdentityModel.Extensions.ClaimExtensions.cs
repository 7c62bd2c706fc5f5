/*
 * Reads user-related values from claims, with one overload for a raw claim sequence and one for a
 * ClaimsPrincipal for each value. Missing claims give an empty user name, a null IDM URI and a
 * null password-change interval, and only the first matching claim is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace Allabex.IdentityModel.Extensions {
    public static class ClaimExtensions {
        public static string GetUserName(this IEnumerable<Claim> claims)
        {
            return claims.FirstOrDefault(c => c.Type == "preferred_username")?.Value ?? "";
        }

        public static string GetUserName(this ClaimsPrincipal principal)
        {
            var claim = principal.FindFirst("preferred_username");
            if (claim == null)
            {
                return string.Empty;
            }
            return claim.Value;
        }

        public static string GetIdmUri(this IEnumerable<Claim> claims)
        {
            return claims.FirstOrDefault(c => c.Type == "idm_uri")?.Value;
        }

        public static string GetIdmUri(this ClaimsPrincipal principal) {
            return principal.FindFirst("idm_uri")?.Value;
        }

        /// <summary>
        /// Null means no usable interval: the claim is missing, empty, not an integer, or not
        /// positive. For example, "30" gives 30, while "0", "-5" and "abc" all give null.
        /// </summary>
        public static int? GetIdmPwdChangeDays(this IEnumerable<Claim> claims)
        {
            var value =  claims.FirstOrDefault(c => c.Type == "idm_pwd_change_days")?.Value;
            if (string.IsNullOrEmpty(value)) {
                return null;
            }
            if (int.TryParse(value, out int days)) {
                return days <= 0 ? null : days;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Same rules as the sequence overload, but the claim is looked up through the principal.
        /// </summary>
        public static int? GetIdmPwdChangeDays(this ClaimsPrincipal principal)
        {
            var value = principal.FindFirst("idm_pwd_change_days")?.Value;
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (int.TryParse(value, out int days))
            {
                return days <= 0 ? null : days;
            }
            else
            {
                return null;
            }
        }
    }
}
