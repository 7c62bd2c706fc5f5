using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Sign-in through the identity provider (the "Authentication:OpenIdConnect" section): sign-in sends the
    /// user to the provider (the scheme's handler, WebConfigureOpenIdConnectOptions, opens the session when
    /// the provider sends the user back); sign-out ends the cookie and the provider's sign-in.
    /// </summary>
    public class OpenIdConnectController : BaseController
    {
        public OpenIdConnectController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
        {
        }

        /// <summary>
        /// Sends the user to the identity provider; back on the host the user lands on returnUrl, or on the
        /// path base. A login_hint in the query goes on to the provider.
        /// </summary>
        [AllowAnonymous]
        public IActionResult SignIn(string returnUrl = null)
        {
            var redirectUri = string.IsNullOrEmpty(returnUrl) || !Url.IsLocalUrl(returnUrl) ? (Request.PathBase.HasValue ? Request.PathBase.Value : "/") : returnUrl;
            return Challenge(new AuthenticationProperties { RedirectUri = redirectUri }, OpenIdConnectDefaults.AuthenticationScheme);
        }

        /// <summary>
        /// Removes the sign-in cookie and signs out at the identity provider, which sends the user back to
        /// the path base.
        /// </summary>
        [AllowAnonymous]
        public new IActionResult SignOut()
        {
            var redirectUri = Request.PathBase.HasValue ? Request.PathBase.Value : "/";
            return SignOut(new AuthenticationProperties { RedirectUri = redirectUri },
                CookieAuthenticationDefaults.AuthenticationScheme, OpenIdConnectDefaults.AuthenticationScheme);
        }
    }
}
