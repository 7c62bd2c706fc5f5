/*
 * Talks to an OpenID Connect identity provider: it reads the provider's discovery document,
 * exchanges authorization codes, client credentials, subject tokens and refresh tokens for new
 * tokens, ends sessions and checks access-token signatures against the provider's published keys.
 * Every endpoint lookup and validation goes through GetOidcDiscoveryDocumentAsync, which returns
 * null when the client is disabled and logs failed lookups. Signing keys are kept in the shared
 * IMemoryCache under one fixed key, so all validations reuse them until the entry expires. The
 * token-issuing methods catch failures in their try blocks and return a status code and message.
 * RefreshTokenAsync validates the old access token first and copies selected claims into the
 * refresh request.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http;
using System.Threading;
using IdentityModel;
using IdentityModel.Client;
using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Exceptions;
using Allabex.Services.Common.Models;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace Allabex.IdentityModel;

public class IdentityClient : IIdentityClient, IDelegationTokenGenerator
{
    /// <summary>
    /// Name of the HttpClient that the factory builds for every request this class sends itself, so
    /// its registered configuration applies to token, key-set and end-session calls alike.
    /// </summary>
    public const string AUTH_CLIENT = "auth_client";
    private const string CACHE_KEY_DISCOVERY = "auth:discovery";
    /// <summary>
    /// Fixed key under which the provider's key set is cached; the URI passed in is not part of it,
    /// so every caller shares one entry.
    /// </summary>
    private const string CACHE_KEY_JWKS = "auth:jwks";

    private readonly IMemoryCache m_memoryCache;
    private readonly IDiscoveryCache m_discoveryCache;
    private readonly IHttpClientFactory m_httpClientFactory;
    private readonly ILogger<IdentityClient> m_logger;

    public IdentityClient(
        IMemoryCache memoryCache,
        IOptions<OpenIdConnectOptions2> options,
        IHttpClientFactory httpClientFactory,
        IDiscoveryCache discoveryCache,
        ILogger<IdentityClient> logger)
    {
        m_memoryCache = memoryCache;
        // Options may be null when no options wrapper is supplied; every later use reads it
        // through ?. and falls back, so ClientId becomes an empty string and ClientSecret stays
        // null.
        Options = options?.Value;
        m_httpClientFactory = httpClientFactory;
        m_discoveryCache = discoveryCache;
        m_logger = logger;
    }

    public OpenIdConnectOptions2 Options { get; }
    /// <summary>
    /// False when no discovery cache was injected or a NoopDiscoveryCache was injected;
    /// GetOidcDiscoveryDocumentAsync then returns null and its callers treat that as OIDC being
    /// off.
    /// </summary>
    public bool IsEnabled => m_discoveryCache is not null and not NoopDiscoveryCache;

#region IdentityModelClient
    /// <summary>
    /// Lifetime of a successful discovery document and key set: 3600 seconds, one hour.
    /// </summary>
    private const double SUCCESS_LIFETIME_SEC = 3600d; //1 час
    /// <summary>
    /// Lifetime of a cached failed key-set response, so a failure is retried after about a second
    /// rather than after an hour.
    /// </summary>
    private const double FAIL_LIFETIME_SEC = 1d; //1 секунда
    /// <summary>
    /// Returns the authorize endpoint and the supported PKCE challenge methods; when disabled the
    /// result has a null endpoint and an empty array, and a failed discovery throws
    /// IdentityException marked as coming from OIDC.
    /// </summary>
    public async Task<OidcConfiguration> GetOidcConfigAsync(CancellationToken cancellationToken)
    {
        var disco = await GetOidcDiscoveryDocumentAsync(cancellationToken).ConfigureAwait(false);
        if (disco is null)
            return new OidcConfiguration(null, Array.Empty<string>());

        if (disco.IsError)
        {
            // A network-level failure arrives as HttpRequestException wrapping WebException; the
            // inner exception and its message are reported instead of the wrapper's.
            if (disco.Exception is HttpRequestException { InnerException: WebException } ex)
                throw new IdentityException(ex.InnerException.Message, ex.InnerException)
                {
                    SourceType = SourceType.Oidc
                };

            throw new IdentityException(disco.Error, disco.Exception)
            {
                SourceType = SourceType.Oidc
            };
        }

        return new OidcConfiguration(disco.AuthorizeEndpoint, disco.CodeChallengeMethodsSupported.ToArray());
    }

    /// <summary>
    /// Single entry point for the discovery document, where null means disabled. Errors are logged
    /// here but still returned, leaving each caller to decide between throwing and returning an
    /// error result.
    /// </summary>
    private async Task<DiscoveryDocumentResponse> GetOidcDiscoveryDocumentAsync(CancellationToken cancellationToken)
    {
        if (!IsEnabled)
            return null;

        // Set on every call on the injected cache instance, so the one-hour duration applies to
        // whatever the cache fetches next.
        m_discoveryCache.CacheDuration = TimeSpan.FromSeconds(SUCCESS_LIFETIME_SEC);

        var disco = await m_discoveryCache.GetAsync().ConfigureAwait(false);

        if (disco.IsError)
            m_logger.LogError(
                disco.Exception,
                "OpenID Connect Discovery: {Code}, {Error}",
                disco.HttpStatusCode,
                disco.Error);

        return disco;
    }

    /// <summary>
    /// Fetches the key set through GetOrCreateAsync: the factory runs only when the entry is
    /// missing, and its result is stored whether it is an error or not.
    /// </summary>
    private async Task<JsonWebKeySetResponse> GetJsonWebKeysAsync(string uri, CancellationToken cancellationToken)
    {
        return await m_memoryCache.GetOrCreateAsync<JsonWebKeySetResponse>(
            CACHE_KEY_JWKS,
            async ce =>
            {
                using var httpClient = m_httpClientFactory.CreateClient(AUTH_CLIENT);
                var res = await httpClient.GetJsonWebKeySetAsync(uri, cancellationToken).ConfigureAwait(false);
                if (res.IsError)
                {
                    m_logger.LogError(
                        res.Exception,
                        "OpenID Connect JsonWebKey: {Code}, {Error}",
                        res.HttpStatusCode,
                        res.Error);

                    // Failed responses are cached too, but with a one-second sliding expiration;
                    // each read within that second extends it, and once it lapses the next
                    // validation fetches again.
                    ce.SetOptions(new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromSeconds(FAIL_LIFETIME_SEC)));
                    return res;
                }
                // A successful key set expires one hour after it was fetched, however often it is
                // read in between.
                ce.SetOptions(new MemoryCacheEntryOptions().SetAbsoluteExpiration(TimeSpan.FromSeconds(SUCCESS_LIFETIME_SEC)));
                return res;
            }).ConfigureAwait(false);
    }

    /// <summary>
    /// Resolves the token endpoint; when disabled, disco is null and the method returns null
    /// instead of throwing, so the request is built with a null address.
    /// </summary>
    private async Task<string> GetTokenEndpointAsync(CancellationToken cancellationToken)
    {
        var disco = await GetOidcDiscoveryDocumentAsync(cancellationToken).ConfigureAwait(false);
        if (disco?.IsError == true)
        {
            if (disco.Exception is HttpRequestException { InnerException: WebException } ex)
                throw new IdentityException("Не удалось получить данные об IDP: " + ex.InnerException.Message + ".", ex.InnerException);

            throw new IdentityException("Не удалось получить данные об IDP: " + disco.Error + ".", disco.Exception);
        }

        return disco?.TokenEndpoint;
    }

    /// <summary>
    /// Same pattern as GetTokenEndpointAsync for the end-session endpoint; a null or empty result
    /// makes EndSessionAsync skip the call.
    /// </summary>
    private async Task<string> GetEndSessionEndpointAsync(CancellationToken cancellationToken)
    {
        var disco = await GetOidcDiscoveryDocumentAsync(cancellationToken).ConfigureAwait(false);
        if (disco?.IsError == true)
        {
            if (disco.Exception is HttpRequestException { InnerException: WebException } ex)
                throw new IdentityException("Не удалось получить данные об IDP: " + ex.InnerException.Message + ".", ex.InnerException);

            throw new IdentityException("Не удалось получить данные об IDP: " + disco.Error + ".", disco.Exception);
        }

        return disco?.EndSessionEndpoint;
    }

    /// <summary>
    /// Authorization-code exchange with PKCE: codeVerifier must be the verifier whose challenge
    /// went with the authorize request. Endpoint lookup failures throw IdentityException inside the
    /// try and come back as status 500 with the message.
    /// </summary>
    public async Task<TokenResponseModel> GetTokenAsync(string codeVerifier, string code, string redirectUri, CancellationToken cancellationToken)
    {
        try
        {
            using var tokenRequest = new AuthorizationCodeTokenRequest
            {
                Address = await GetTokenEndpointAsync(cancellationToken).ConfigureAwait(false),

                ClientId = Options?.ClientId ?? string.Empty,
                ClientSecret = Options?.ClientSecret,

                Code = code,
                RedirectUri = redirectUri,
                CodeVerifier = codeVerifier,
            };

            using var httpClient = m_httpClientFactory.CreateClient(AUTH_CLIENT);
            var tokenResponse = await httpClient.RequestAuthorizationCodeTokenAsync(tokenRequest, cancellationToken).ConfigureAwait(false);
            if (tokenResponse.IsError)
            {
                // An error without an HTTP status, such as a transport failure, leaves
                // HttpStatusCode at its default 0, which is reported as 500.
                return new TokenResponseModel(
                    (int)(tokenResponse.HttpStatusCode == default ? HttpStatusCode.InternalServerError : tokenResponse.HttpStatusCode),
                    tokenResponse.Error);
            }

            // ValidTo comes from parsing the access token as a JWT; a non-JWT access token makes
            // ReadJwtToken throw, and the catch returns 500 although the exchange itself
            // succeeded.
            return new TokenResponseModel(tokenResponse.AccessToken, tokenResponse.RefreshToken, tokenResponse.IdentityToken)
            {
                ValidTo = new JwtSecurityTokenHandler().ReadJwtToken(tokenResponse.AccessToken).ValidTo
            };
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Запрос токена доступа");
            return new TokenResponseModel(500, ex.Message);
        }
    }

    /// <summary>
    /// Client-credentials grant for the configured client, with the same endpoint resolution, error
    /// mapping and ValidTo parsing as GetTokenAsync.
    /// </summary>
    public async Task<TokenResponseModel> GetClientCredentialsTokenAsync(string scope, CancellationToken cancellationToken)
    {
        try
        {
            using var tokenRequest = new ClientCredentialsTokenRequest
            {
                Address = await GetTokenEndpointAsync(cancellationToken).ConfigureAwait(false),

                ClientId = Options?.ClientId ?? string.Empty,
                ClientSecret = Options?.ClientSecret,

                Scope = scope,
            };

            using var httpClient = m_httpClientFactory.CreateClient(AUTH_CLIENT);
            var tokenResponse = await httpClient.RequestClientCredentialsTokenAsync(tokenRequest, cancellationToken).ConfigureAwait(false);
            if (tokenResponse.IsError)
            {
                return new TokenResponseModel(
                    (int)(tokenResponse.HttpStatusCode == default ? HttpStatusCode.InternalServerError : tokenResponse.HttpStatusCode),
                    tokenResponse.Error);
            }

            return new TokenResponseModel(tokenResponse.AccessToken, tokenResponse.RefreshToken, tokenResponse.IdentityToken)
            {
                ValidTo = new JwtSecurityTokenHandler().ReadJwtToken(tokenResponse.AccessToken).ValidTo
            };
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Запрос токена доступа");
            return new TokenResponseModel(500, ex.Message);
        }
    }

    /// <summary>
    /// Token exchange: trades subjectToken for a token with the requested scope. The subject token
    /// type is fixed, so subjectToken must be an access token.
    /// </summary>
    public async Task<TokenResponseModel> GetDelegationTokenAsync(string subjectToken, string scope, CancellationToken cancellationToken)
    {
        try
        {
            using var tokenRequest = new TokenExchangeTokenRequest
            {
                Address = await GetTokenEndpointAsync(cancellationToken).ConfigureAwait(false),
                
                ClientId = Options?.ClientId ?? string.Empty,
                ClientSecret = Options?.ClientSecret,

                SubjectToken = subjectToken,
                SubjectTokenType = "urn:ietf:params:oauth:token-type:access_token",
                Scope = scope,
            };

            using var httpClient = m_httpClientFactory.CreateClient(AUTH_CLIENT);
            var tokenResponse = await httpClient.RequestTokenExchangeTokenAsync(tokenRequest, cancellationToken).ConfigureAwait(false);
            if (tokenResponse.IsError)
            {
                return new TokenResponseModel(
                    (int)(tokenResponse.HttpStatusCode == default ? HttpStatusCode.InternalServerError : tokenResponse.HttpStatusCode),
                    tokenResponse.Error);
            }

            return new TokenResponseModel(tokenResponse.AccessToken, tokenResponse.RefreshToken, tokenResponse.IdentityToken)
            {
                ValidTo = new JwtSecurityTokenHandler().ReadJwtToken(tokenResponse.AccessToken).ValidTo
            };
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Запрос токена доступа");
            return new TokenResponseModel(500, ex.Message);
        }
    }

    /// <summary>
    /// Validates the current access token with lifetime checking off, so an expired but correctly
    /// signed token still passes and yields its claims. This call sits outside the try block, so
    /// when the client is disabled the exception from ValidateTokenAsync reaches the caller.
    /// </summary>
    public async Task<TokenResponseModel> RefreshTokenAsync(string accessToken, string refreshToken, CancellationToken cancellationToken)
    {
        var validateTokenResponse = await ValidateTokenAsync(accessToken, false, cancellationToken).ConfigureAwait(false);
        if (validateTokenResponse.IsError || validateTokenResponse.ValidationResult is null)
        {
            m_logger.LogError(validateTokenResponse.Exception, "Валидация токена доступа: {Code}, {Error}", validateTokenResponse.HttpStatusCode, validateTokenResponse.Error);
            // Status comes from the validation response, for example 401 for a bad signature or an
            // unknown kid.
            return new TokenResponseModel((int)validateTokenResponse.HttpStatusCode, validateTokenResponse.Error);
        }

        try
        {
            using var tokenRequest = new RefreshTokenRequest
            {
                Address = await GetTokenEndpointAsync(cancellationToken).ConfigureAwait(false),

                ClientId = Options?.ClientId ?? string.Empty,
                ClientSecret = Options?.ClientSecret,

                RefreshToken = refreshToken ?? string.Empty,
                Scope = OidcConstants.StandardScopes.OpenId,
            };

            // Запрос должен содержать все параметры, запрашиваемые в первоначальном запросе на каждый из которых
            // IDP вернет надлежащее значение со стороны клиента, связывая каждую сессию с соответствующей базой
            var claims = validateTokenResponse.ValidationResult.Claims;
            // Each claim is forwarded only when present; a present claim with a null value is sent
            // as an empty string.
            if (claims.TryGetValue("datasourcetype", out var dataSourceType))
                tokenRequest.Parameters.Add(
                    "datasourcetype", dataSourceType?.ToString() ?? string.Empty);

            if (claims.TryGetValue("server", out var server))
                tokenRequest.Parameters.Add(
                    "server", server?.ToString() ?? string.Empty);

            if (claims.TryGetValue("database", out var database))
                tokenRequest.Parameters.Add(
                    "database", database?.ToString() ?? string.Empty);

            // Used only for logging; when the claim is absent userName stays null and the log
            // shows null.
            claims.TryGetValue("preferred_username", out object userName);

            using var httpClient = m_httpClientFactory.CreateClient(AUTH_CLIENT);
            var tokenResponse = await httpClient.RequestRefreshTokenAsync(tokenRequest, cancellationToken).ConfigureAwait(false);
            if (tokenResponse.IsError)
            {
                // The access token is printed only when null or empty and is otherwise replaced by
                // ***; the client secret and refresh token below are masked the same way.
                m_logger.LogInformation("Обновление токенов доступа для {UserName}:\n{AccessToken}", userName, string.IsNullOrEmpty(accessToken) ? accessToken : "***");
                m_logger.LogError(
                    tokenResponse.Exception,
                    "Обновление токенов доступа для {UserName}: code={Code}, error={Error} ({ErrorType}), error_desc={ErrorDesc}, hint={Hint}. Параметры запроса {Addr}: cid={ClientId}, cs={ClientSecret}, rt={RefreshToken}, sc={Scope}",
                    userName,
                    tokenResponse.HttpStatusCode,
                    tokenResponse.Error,
                    tokenResponse.ErrorType.ToString(),
                    tokenResponse.TryGet(OidcConstants.TokenResponse.ErrorDescription),
                    tokenResponse.TryGet("error_hint"),
                    tokenRequest.Address,
                    tokenRequest.ClientId,
                    tokenRequest.ClientSecret is null ? null : "***",
                    string.IsNullOrEmpty(tokenRequest.RefreshToken) ? tokenRequest.RefreshToken : "***",
                    tokenRequest.Scope);

                // Unlike the other token methods, a missing status is not mapped to 500 here, so a
                // transport error returns 0.
                return new TokenResponseModel((int)tokenResponse.HttpStatusCode, tokenResponse.Error);
            }

            return new TokenResponseModel(tokenResponse.AccessToken, tokenResponse.RefreshToken, tokenResponse.IdentityToken)
            {
                ValidTo = new JwtSecurityTokenHandler().ReadJwtToken(tokenResponse.AccessToken).ValidTo
            };
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Обновление токенов доступа");
            return new TokenResponseModel(500, ex.Message);
        }
    }

    /// <summary>
    /// Calls the end-session endpoint with the identity token as hint. With no endpoint nothing is
    /// sent and success is returned; a non-success status throws from EnsureSuccessStatusCode and
    /// comes back as 500.
    /// </summary>
    public async Task<BaseResponseModel> EndSessionAsync(string identityToken, CancellationToken cancellationToken)
    {
        try
        {
            var endSessionEndpoint = await GetEndSessionEndpointAsync(cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(endSessionEndpoint))
            {
                var authorizeUri = new RequestUrl(endSessionEndpoint).CreateEndSessionUrl(identityToken);

                using var httpClient = m_httpClientFactory.CreateClient(AUTH_CLIENT);
                var response = await httpClient.GetAsync(authorizeUri, cancellationToken).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
            }

            return new BaseResponseModel();
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Завершение сеанса");
            return new BaseResponseModel(500, ex.Message);
        }
    }

    /// <summary>
    /// Checks an access token's RSA signature against the provider key whose kid matches the token
    /// header. It throws only when the client is disabled; every other failure is returned as a
    /// TokenValidationResponse carrying a status code and an IdentityException.
    /// </summary>
    public async Task<TokenValidationResponse> ValidateTokenAsync(string accessToken, bool validateLifetime = true, CancellationToken cancellationToken = default)
    {
        var disco = await GetOidcDiscoveryDocumentAsync(cancellationToken).ConfigureAwait(false);
        if (disco is null)
            throw new Exception("Oidc is not enabled");

        if (disco.IsError)
        {
            if (disco.Exception is HttpRequestException { InnerException: WebException } ihe1)
                return new TokenValidationResponse(
                    disco.HttpStatusCode,
                    new IdentityException("Не удалось получить данные об IDP: " + ihe1.InnerException.Message + ".", ihe1.InnerException));

            return new TokenValidationResponse(disco.HttpStatusCode,
                new IdentityException("Не удалось получить данные об IDP: " + disco.Error + ".", disco.Exception));
        }

        // The key set comes from the memory cache, so most validations do not contact the
        // provider.
        var jwksResponse = await GetJsonWebKeysAsync(disco.JwksUri, cancellationToken).ConfigureAwait(false);
        if (jwksResponse.IsError)
            return new TokenValidationResponse(jwksResponse.HttpStatusCode,
                new IdentityException("Не удалось получить открытые ключи IDP: " + jwksResponse.Error + ".", jwksResponse.Exception));

        var handler = new JwtSecurityTokenHandler();
        JwtSecurityToken jwt;
        try
        {
            // The token is parsed without validation only to read the header's kid; malformed
            // input becomes 401.
            jwt = handler.ReadJwtToken(accessToken);
        }
        catch (Exception ex)
        {
            return new TokenValidationResponse(System.Net.HttpStatusCode.Unauthorized, new IdentityException("Токен доступа не действителен: " + ex.Message + ".", ex));
        }
        var kid = jwt.Header.Where(h => h.Key == "kid").Select(h => h.Value).FirstOrDefault()?.ToString();
        if (string.IsNullOrEmpty(kid))
            return new TokenValidationResponse(System.Net.HttpStatusCode.Unauthorized, new IdentityException("Не определен token.kid."));

        // KeySet may be null on a response that is not an error; the ?. turns that into a missing
        // key and a 401.
        var secKey = jwksResponse.KeySet?.Keys.FirstOrDefault(k => k.Kid == kid);
        if (secKey == null)
            return new TokenValidationResponse(System.Net.HttpStatusCode.Unauthorized, new IdentityException("Не удалось получить открытый ключ IDP по token.kid=" + kid + "."));

        // Only the modulus and exponent are taken, so only RSA keys from the set can verify the
        // token.
        var signingKey = new System.Security.Cryptography.RSAParameters
        {
            Modulus = Utilities.FromBase64Url(secKey.N),
            Exponent = Utilities.FromBase64Url(secKey.E),
        };

        // Issuer, audience, actor and replay are not checked; a token passes when it carries an
        // expiry, is signed by the selected key and, when validateLifetime is true, is within its
        // lifetime.
        var tokenValidationResult = await handler.ValidateTokenAsync(
            accessToken,
            new TokenValidationParameters
            {
                RequireExpirationTime = true,
                RequireSignedTokens = true,
                IssuerSigningKey = new RsaSecurityKey(signingKey),
                ValidateIssuerSigningKey = true,
                ValidateIssuer = false,
                ValidateLifetime = validateLifetime,
                ValidateAudience = false,
                ValidateActor = false,
                ValidateTokenReplay = false,
            }).ConfigureAwait(false);

        // The failed result is returned alongside the error so callers can still inspect it.
        if (!tokenValidationResult.IsValid)
        {
            m_logger.LogError(tokenValidationResult.Exception, "Валидация токена доступа");
            return new TokenValidationResponse(
                System.Net.HttpStatusCode.Unauthorized,
                new IdentityException("Токен доступа не действителен: " + (tokenValidationResult.Exception?.Message ?? "-") + ".", tokenValidationResult.Exception)
                {
                    SourceType = SourceType.Oidc
                }
                , tokenValidationResult
                );
        }

        return new TokenValidationResponse(tokenValidationResult);
    }

    /// <summary>
    /// Delegates to AuthenticationTokenManager, passing RefreshTokenAsync as the operation that
    /// performs the actual refresh request.
    /// </summary>
    public Task<TokenResponseModel> ConcurrentRefreshTokenAsync(string userId, string accessToken, string refreshToken, bool onTokenExpiringOnly, CancellationToken cancellationToken)
        => AuthenticationTokenManager.ConcurrentRefreshTokenAsync(
            userId, accessToken, refreshToken, onTokenExpiringOnly,
            async (at, rt, ct) => await RefreshTokenAsync(at, rt, ct).ConfigureAwait(false),
            cancellationToken);

    /// <summary>
    /// Overload for an already parsed token; it hands the same RefreshTokenAsync callback to
    /// AuthenticationTokenManager.
    /// </summary>
    public Task<TokenResponseModel> ConcurrentRefreshTokenAsync(string userId, JwtSecurityToken accessToken, string refreshToken, bool onTokenExpiringOnly, CancellationToken cancellationToken)
        => AuthenticationTokenManager.ConcurrentRefreshTokenAsync(
            userId, accessToken, refreshToken, onTokenExpiringOnly,
            async (at, rt, ct) => await RefreshTokenAsync(at, rt, ct).ConfigureAwait(false),
            cancellationToken);
#endregion
}
