using Allabex.IdentityModel.Configuration;
using Allabex.Services.Common.Models;

namespace Allabex.IdentityModel
{
    /// <summary>
    /// Client for the external identity provider. It covers the authorization code exchange, client
    /// credentials, refresh, validation, end of session and delegation.
    /// </summary>
    public interface IIdentityClient: IDelegationTokenGenerator
    {
        /// <summary>
        /// Gets OIDC configuration from the resource service well-known uri configured
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<OidcConfiguration> GetOidcConfigAsync(CancellationToken cancellationToken);

        OpenIdConnectOptions2 Options { get; }

        /// <summary>
        /// Tells whether the external provider is enabled, so callers can check it before using the
        /// client.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Returns configured client tokens (identiy, access tokens) or throws exception
        /// </summary>
        /// <param name="codeVerifier"></param>
        /// <param name="code"></param>
        /// <param name="redirectUri"></param>
        /// <param name="cancellationToken">Cancellation token for the task</param>
        /// <returns></returns>
        Task<TokenResponseModel> GetTokenAsync(string codeVerifier, string code, string redirectUri, CancellationToken cancellationToken);
        Task<TokenResponseModel> GetClientCredentialsTokenAsync(string scope, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the concurrent overloads, this call has no locking or reference counting, so
        /// parallel callers may each start a refresh.
        /// </summary>
        Task<TokenResponseModel> RefreshTokenAsync(string accessToken, string refreshToken, CancellationToken cancellationToken);
        Task<BaseResponseModel> EndSessionAsync(string identityToken, CancellationToken cancellationToken);
        /// <summary>
        /// Lifetime is validated by default. Pass false to check a token that may already be
        /// expired.
        /// </summary>
        Task<TokenValidationResponse> ValidateTokenAsync(string accessToken, bool validateLifetime = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// Incapsulates references counting and locking to restrict present refresh token calls to one time
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="accessToken"></param>
        /// <param name="refreshToken"></param>
        /// <param name="onTokenExpiringOnly"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<TokenResponseModel> ConcurrentRefreshTokenAsync(string userId, string accessToken, string refreshToken, bool onTokenExpiringOnly, CancellationToken cancellationToken);
        /// <summary>
        /// Does the same as the string overload but takes an already parsed JWT.
        /// </summary>
        Task<TokenResponseModel> ConcurrentRefreshTokenAsync(string userId, System.IdentityModel.Tokens.Jwt.JwtSecurityToken accessToken, string refreshToken, bool onTokenExpiringOnly, CancellationToken cancellationToken);
    }
}
