/*
 * Enforces HTTP Basic authentication as an MVC authorization filter driven by a settings object. A
 * request gets 403 when the settings disallow access, passes untouched when the configured auth
 * type is not Basic, and otherwise has its Authorization header parsed, base64-decoded and
 * compared with a "user:password" pair from the settings. The login attempt manager is asked
 * first, so a blocked user fails even with correct credentials, and it is told of each success
 * and, when enabled, each failure. Rejected credentials end in a 401 result.
 */
using System;
using System.Threading.Tasks;
using Allabex.Authorization.Configuration;
using Allabex.LoginAttemptFilter.Extensions;
using Allabex.LoginAttemptFilter.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Options;

namespace Allabex.Authorization.Basic
{
    public class BasicAuthFilter<T> : IAsyncAuthorizationFilter
        where T : AuthFilterSettings
    {
        private readonly T m_settings;
        private readonly ILoginAttemptManager m_loginAttemptManager;

        public BasicAuthFilter(T options, ILoginAttemptManager loginAttemptManager)
        {
            m_settings = options;
            m_loginAttemptManager = loginAttemptManager;
        }

        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            // Checked before the try, so a disallowed filter answers 403 even when the auth type
            // is not Basic.
            if (!m_settings.Allow)
            {
                context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
                return;
            }

            try
            {
                if (m_settings.AuthType != AuthType.Basic)
                {
                    // Leaving context.Result unset lets the request continue without any
                    // credential check.
                    return;
                }

                string? authHeader;
                System.Net.Http.Headers.AuthenticationHeaderValue? authHeaderVal;

                // Get the Authorization header, should have the user and password encoded within it.
                authHeader = context.HttpContext.Request.Headers[Microsoft.Net.Http.Headers.HeaderNames.Authorization].ToString();
                // Parse throws FormatException on an empty or malformed header, which the catch
                // below turns into a 401.
                authHeaderVal = System.Net.Http.Headers.AuthenticationHeaderValue.Parse(authHeader);

                // The scheme is compared ignoring case, so "basic" matches as well as "Basic".
                var basicAuthentication = authHeaderVal.Scheme.Equals(System.Net.AuthenticationSchemes.Basic.ToString(), StringComparison.OrdinalIgnoreCase);
                if (basicAuthentication && await CheckBasicCredentials(context, authHeaderVal))
                {
                    return;
                }
                ReturnUnauthorizedResult(context);
            }
            catch (FormatException)
            {
                // Base64 string is bad, return a 401 for them to try again.
                ReturnUnauthorizedResult(context);
            }
        }

        /// <summary>
        /// Decodes the username and password and checks against the basic credentials in the settings
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="authHeaderValue">The authentication header value.</param>
        /// <returns></returns>
        private async Task<bool> CheckBasicCredentials(AuthorizationFilterContext context, System.Net.Http.Headers.AuthenticationHeaderValue authHeaderValue)
        {
            // Split username and password
            var credentials = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(authHeaderValue.Parameter ?? string.Empty)).Split(':', 2);
            // Splitting with a limit of 2 keeps later colons in the password, e.g. "admin:a:b"
            // gives "admin" and "a:b"; missing settings become an empty array.
            var credentialsSettings = m_settings.AuthBasic?.Split(':', 2) ?? Array.Empty<string>();

            // A decoded value without a colon, or settings without one, fails without recording an
            // attempt.
            if (credentials.Length != 2 || credentialsSettings.Length != 2)
            {
                return false;
            }

            var blockTime = await m_loginAttemptManager.CheckLoginAttemptsAsync(credentials[0], context.HttpContext.Request);
            // A positive block time refuses the user before the password is compared.
            if (blockTime > TimeSpan.Zero)
            {
                return false;
            }

            if (IsAuthorized(credentials[0], credentials[1], credentialsSettings[0], credentialsSettings[1]))
            {
                await m_loginAttemptManager.SuccessAsync(context.HttpContext, credentials[0]);
                return true;
            }

            // Successes are reported unconditionally, but failures only when the manager is
            // enabled.
            if (m_loginAttemptManager.Enabled)
            {
                await m_loginAttemptManager.FailureAsync(context.HttpContext, credentials[0]);
            }

            return false;
        }

        /// <summary>
        /// User names match ignoring case; passwords must match exactly.
        /// </summary>
        private bool IsAuthorized(string? username1, string? password1, string? username2, string? password2)
        {
            return string.Equals(username1, username2, StringComparison.OrdinalIgnoreCase)
                && string.Equals(password1, password2, StringComparison.Ordinal);
        }


        /// <summary>
        /// UnauthorizedResult produces a bare 401 response.
        /// </summary>
        private void ReturnUnauthorizedResult(AuthorizationFilterContext context)
        {
            // Return 401
            context.Result = new UnauthorizedResult();
        }
    }
}
