using System;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;

namespace Allabex.LoginAttemptFilter.Extensions
{
    public static class HttpExtensions
    {
        /// <summary>
        /// The address of the remote side of the connection; null when it is not known.
        /// </summary>
        public static string GetIpAddress(this HttpContext context)
        {
            return context.Connection.RemoteIpAddress?.ToString();
        }

        /// <summary>
        /// True with the credentials when the request carries "Authorization: Basic base64(user:password)";
        /// the password is everything after the first colon. Malformed base64 throws.
        /// </summary>
        public static bool IsBasicAuthorizationRequest(this HttpRequest request, out NetworkCredential credentials)
        {
            credentials = null;

            string authHeader = request.Headers.Authorization.ToString();
            string[] authHeaderParts = authHeader.Split(' ');
            if (authHeaderParts.Length != 2 || !authHeaderParts[0].Equals("Basic", StringComparison.OrdinalIgnoreCase))
                return false;

            string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(authHeaderParts[1])).Split(':', 2);
            if (parts.Length != 2)
                return false;

            credentials = new NetworkCredential(parts[0], parts[1]);
            return true;
        }
    }
}
