/*
 * Extends the ASP.NET Core OpenID Connect options with allowed redirect URIs and an issuer-name
 * validation switch.
 */
using Microsoft.AspNetCore.Authentication.OpenIdConnect;

namespace Allabex.IdentityModel.Configuration
{
    public class OpenIdConnectOptions2: OpenIdConnectOptions
    {
        public const string NAME = "OpenIdConnect";
        public string[] RedirectUris { get; set; }
        public bool ValidateIssuerName { get; set; }
    }
}
