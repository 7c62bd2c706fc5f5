using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Services.Authentication;

/// <summary>
/// The events of the OpenID Connect scheme, made by the container for each request: the handlers
/// the configuration of the scheme set (WebConfigureOpenIdConnectOptions) answer them.
/// </summary>
public class CustomOpenIdConnectEvents : OpenIdConnectEvents
{
    public CustomOpenIdConnectEvents(IOptionsMonitor<OpenIdConnectOptions> optionsMonitor)
    {
        var events = optionsMonitor.Get(OpenIdConnectDefaults.AuthenticationScheme).Events;
        OnAuthorizationCodeReceived = events.OnAuthorizationCodeReceived;
        OnRedirectToIdentityProvider = events.OnRedirectToIdentityProvider;
        OnAccessDenied = events.OnAccessDenied;
        OnRemoteFailure = events.OnRemoteFailure;
        OnAuthenticationFailed = events.OnAuthenticationFailed;
        OnTokenResponseReceived = events.OnTokenResponseReceived;
        OnUserInformationReceived = events.OnUserInformationReceived;
        OnTokenValidated = events.OnTokenValidated;
        OnTicketReceived = events.OnTicketReceived;
        OnRemoteSignOut = events.OnRemoteSignOut;
        OnRedirectToIdentityProviderForSignOut = events.OnRedirectToIdentityProviderForSignOut;
        OnSignedOutCallbackRedirect = events.OnSignedOutCallbackRedirect;
        OnMessageReceived = events.OnMessageReceived;
    }
}
