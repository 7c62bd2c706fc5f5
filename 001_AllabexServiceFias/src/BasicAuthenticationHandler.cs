/*
 * Authenticates HTTP requests by the Basic scheme: the Authorization header is parsed, its base64
 * parameter is decoded as UTF-8 into a login and a password, and the pair is checked against the
 * hash stored for that login in the service options' Users. A request with no header, or with
 * another scheme, gets NoResult rather than a failure. A bad encoding or a wrong pair fails. A
 * match yields a principal whose only claim is the login. On a challenge the handler adds a
 * WWW-Authenticate header with the realm before the base behaviour runs.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Encodings.Web;
using Allabex.ServiceFias.Options;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// HTTP Basic authentication of the API users: the password is checked with HashManager
    /// against the hash kept for the login in the setting Users.
    /// </summary>
    public class BasicAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        /// <summary>
        /// Used both to match the header scheme, ignoring case, and as the authentication type of
        /// the identity and the ticket.
        /// </summary>
        public const string SCHEME = "Basic";

        /// <summary>
        /// Only its Users map is read here.
        /// </summary>
        private readonly ServiceFiasOptions _fiasOptions;

        public BasicAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, ServiceFiasOptions fiasOptions)
            : base(options, logger, encoder)
        {
            _fiasOptions = fiasOptions;
        }

        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            // NoResult instead of Fail leaves the request unauthenticated, without an error.
            if (!AuthenticationHeaderValue.TryParse(Request.Headers.Authorization, out var header) || !SCHEME.Equals(header.Scheme, StringComparison.OrdinalIgnoreCase))
                return Task.FromResult(AuthenticateResult.NoResult());

            string credentials;
            try
            {
                // A bare "Basic" with no parameter becomes an empty string. It decodes to empty
                // credentials and then fails the login lookup or password check below.
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Parameter ?? string.Empty));
            }
            catch (FormatException)
            {
                return Task.FromResult(AuthenticateResult.Fail("Неверный заголовок авторизации"));
            }

            // Splitting at the first colon lets the password contain colons. For example,
            // "ivan:a:b" gives login "ivan" and password "a:b". With no colon, the whole text is
            // the login and the password is empty.
            var separator = credentials.IndexOf(':');
            var login = separator < 0 ? credentials : credentials.Substring(0, separator);
            var password = separator < 0 ? string.Empty : credentials.Substring(separator + 1);
            // An unknown login and a wrong password give the same failure message.
            if (!_fiasOptions.Users.TryGetValue(login, out var storedHash) || !HashManager.VerifyPassword(password, storedHash))
                return Task.FromResult(AuthenticateResult.Fail("Неверный логин или пароль"));

            // Giving the identity an authentication type makes it count as authenticated.
            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, login) }, SCHEME);
            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SCHEME)));
        }

        protected override Task HandleChallengeAsync(AuthenticationProperties properties)
        {
            // Set before the base call, which sends the challenge response.
            Response.Headers.WWWAuthenticate = "Basic realm=\"ServiceFias\"";
            return base.HandleChallengeAsync(properties);
        }
    }
}
