/*
 * Groups the authentication settings: the chosen method, the scheme names, and option blocks for
 * built-in JWT bearer, OpenID Connect and cookie authentication, each a plain settable property.
 */
using Microsoft.AspNetCore.Authentication.Cookies;

namespace Allabex.IdentityModel.Configuration {
    public class AuthenticationOptions {
        public const string NAME = "Authentication";
        public AuthenticationMethod AuthenticationMethod { get; set; }
        public string[] Schemes { get; set; }
        public BuiltInJwtBearerOptions BuiltInJwtBearer { get; set; }
        public OpenIdConnectOptions2 OpenIdConnect { get; set; }
        public CookieAuthenticationOptions Cookie { get; set; }
    }
}
