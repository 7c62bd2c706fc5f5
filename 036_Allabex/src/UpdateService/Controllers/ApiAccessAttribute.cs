using System;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.UpdateService.Controllers
{
    /// <summary>
    /// Admits an API call when the settings do not require authorization, when the caller is
    /// signed in (the cookie from api/Login), or, with Authorization.Basic on, when a Basic
    /// Authorization header carries the configured credentials. Any other call gets a bare 401;
    /// with Authorization.Basic on it also carries the Basic challenge.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ApiAccessAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var settings = context.HttpContext.RequestServices.GetRequiredService<IUpdateService>().Settings;
            if (!settings.AuthorizationRequired)
                return;

            var user = context.HttpContext.User;
            if (user != null && user.Identity != null && user.Identity.IsAuthenticated)
                return;

            if (settings.AuthorizationBasic)
            {
                NetworkCredential credentials;
                if (IsBasicAuthorizationRequest(context.HttpContext.Request, out credentials) &&
                    credentials.UserName.Equals(settings.AuthorizationCredentials.UserName, StringComparison.InvariantCultureIgnoreCase) &&
                    credentials.Password == settings.AuthorizationCredentials.Password)
                    return;

                context.HttpContext.Response.Headers["WWW-Authenticate"] = "Basic realm=UserName:Password";
            }

            context.Result = new HttpStatusResult(HttpStatusCode.Unauthorized);
        }

        /// <summary>
        /// Reads "Authorization: Basic base64(user:password)"; the password may itself hold colons.
        /// </summary>
        private static bool IsBasicAuthorizationRequest(HttpRequest request, out NetworkCredential credentials)
        {
            credentials = null;

            string authHeader = request.Headers["Authorization"];
            string[] authHeaderParts = (authHeader ?? "").Split(' ');
            if (authHeaderParts.Length != 2 || !authHeaderParts[0].Equals("Basic", StringComparison.InvariantCultureIgnoreCase))
                return false;

            string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(authHeaderParts[1])).Split(new[] { ':' }, 2);
            if (parts.Length != 2)
                return false;

            credentials = new NetworkCredential(parts[0], parts[1]);
            return true;
        }
    }
}
