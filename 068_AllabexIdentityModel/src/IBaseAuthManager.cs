/*
 * Contract for signing a principal with its access token into an HTTP context or out of it,
 * checking whether a request is authorized by producing an authentication ticket, and supplying
 * the logout message and redirect URI.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authentication;
using System.Security.Claims;
using System.IdentityModel.Tokens.Jwt;
using Allabex.IdentityModel.Configuration;
using Microsoft.Extensions.Options;

namespace Allabex.IdentityModel
{
    public interface IBaseAuthManager
    {
        Task SignInAsync(HttpContext httpContext, ClaimsPrincipal principal, string accessToken, CancellationToken cancellationToken);
        Task SignOutAsync(HttpContext httpContext, CancellationToken cancellationToken);
        Task<AuthenticationTicket> IsRequestAuthorizedAsync(HttpContext httpContext, CancellationToken cancellationToken);
        string GetLogoutMessage(HttpContext httpContext);
        string GetLogoutRedirectUri(HttpContext httpContext);
    }
}
