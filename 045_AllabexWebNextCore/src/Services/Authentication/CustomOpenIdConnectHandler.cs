using System;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Services.Authentication;

/// <summary>
/// The OpenID Connect handler of the web client: when the challenge cannot reach the identity
/// provider (its metadata cannot be read), the user is sent to the sign-in error page with the
/// reason instead of getting a server error.
/// </summary>
public class CustomOpenIdConnectHandler : OpenIdConnectHandler
{
    public CustomOpenIdConnectHandler(IOptionsMonitor<OpenIdConnectOptions> options, ILoggerFactory logger, HtmlEncoder htmlEncoder, UrlEncoder encoder)
        : base(options, logger, htmlEncoder, encoder)
    {
    }

    protected override async Task HandleChallengeAsync(AuthenticationProperties properties)
    {
        try
        {
            await base.HandleChallengeAsync(properties);
        }
        catch (InvalidOperationException ex)
        {
            WebConfigureOpenIdConnectOptions.HandleIdxError(Context, ex, Logger);
        }
    }
}
