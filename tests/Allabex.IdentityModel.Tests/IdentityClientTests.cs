/*
 * These tests check the identity client against a fake identity provider started on its own for
 * each test. Each test builds a container bound to that provider, resolves IIdentityClient and
 * runs one operation: discovery, code exchange, client credentials, delegation, refresh, end
 * session or token validation. Returned tokens are parsed to check their subject and claims.
 * Refresh far from expiry is also tested directly on AuthenticationTokenManager, with a refresh
 * delegate that throws if it is ever called.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Extensions;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace Allabex.IdentityModel.Tests;

public class IdentityClientTests
{
    /// <summary>
    /// Builds a new container for each test, binding the client to this provider's URL as client
    /// "web" with secret "secret". The memory cache and the server certificate validator are
    /// registered beside it.
    /// </summary>
    static ServiceProvider Services(FakeIdp idp) => new ServiceCollection()
        .AddLogging().AddMemoryCache().AddSingleton<IServerCertificateValidator, ServerCertificateValidator>()
        .AddIdentityClient(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["OpenIdConnect:Authority"] = idp.Url, ["OpenIdConnect:ClientId"] = "web",
            ["OpenIdConnect:ClientSecret"] = "secret", ["OpenIdConnect:RequireHttpsMetadata"] = "false",
        }).Build().GetSection(OpenIdConnectOptions2.NAME))
        .BuildServiceProvider();

    /// <summary>
    /// ReadJwtToken only parses the token and does not check its signature, so tests can read the
    /// claims of any issued token.
    /// </summary>
    static JwtSecurityToken Read(string token) => new JwtSecurityTokenHandler().ReadJwtToken(token);

    [Fact]
    public async Task OidcConfigComesFromTheDiscoveryDocument()
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        var config = await sp.GetRequiredService<IIdentityClient>().GetOidcConfigAsync(default);
        Assert.Equal(idp.Url + "/authorize", config.AuthorizeEndpoint);
        Assert.Equal(new[] { "S256" }, config.CodeChallengeMethodsSupported);
    }

    /// <summary>
    /// A non-empty verifier gives a token whose subject is the code "alice". An empty verifier
    /// gives the message "invalid_grant" and no token.
    /// </summary>
    [Theory]
    [InlineData("verifier", null)]
    [InlineData("", "invalid_grant")]
    public async Task AuthorizationCodeIsExchangedWithItsVerifier(string verifier, string error)
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        var result = await sp.GetRequiredService<IIdentityClient>().GetTokenAsync(verifier, "alice", "https://app/signin-oidc", default);
        Assert.Equal(error, result.Message);
        // On error, both sides are null, so Read is never called with a null token.
        Assert.Equal(error == null ? "alice" : null, result.AccessToken == null ? null : Read(result.AccessToken).Subject);
    }

    [Fact]
    public async Task ClientCredentialsGiveAServiceToken()
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        var result = await sp.GetRequiredService<IIdentityClient>().GetClientCredentialsTokenAsync("api", default);
        Assert.False(result.IsError);
        Assert.Equal("api", Read(result.AccessToken).Payload["scope"]);
        // The token must stay valid for more than 50 minutes from now.
        Assert.True(result.ValidTo > DateTime.UtcNow.AddMinutes(50));
    }

    [Fact]
    public async Task DelegationExchangesTheSubjectTokenForTheScope()
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        // A subject token for "bob" that expires in five minutes is exchanged for the "idm" scope
        // and keeps bob as its subject.
        var result = await sp.GetRequiredService<IIdentityClient>().GetDelegationTokenAsync(idp.Token("bob", DateTime.UtcNow.AddMinutes(5)), "idm", default);
        Assert.Equal("bob", Read(result.AccessToken).Subject);
        Assert.Equal("idm", Read(result.AccessToken).Payload["scope"]);
    }

    [Fact]
    public async Task ConcurrentRefreshOfOneExpiredTokenAsksTheProviderOnce()
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        var client = sp.GetRequiredService<IIdentityClient>();
        // The token expired five minutes ago and carries an extra "server" claim, which the
        // refreshed token must keep.
        var expired = idp.Token("carol", DateTime.UtcNow.AddMinutes(-5), null, new Claim("server", "db1"));
        // A fresh user key keeps this test from meeting a result stored under the same key by an
        // earlier refresh.
        var user = Guid.NewGuid().ToString();
        // Two refreshes run at once. The provider must be asked once, and both callers must get
        // the same token.
        var results = await Task.WhenAll(Enumerable.Range(0, 2).Select(_ => client.ConcurrentRefreshTokenAsync(user, expired, "r-carol", false, default)));
        Assert.Equal(1, idp.RefreshCalls);
        Assert.Equal(results[0].AccessToken, results[1].AccessToken);
        Assert.Equal("db1", Read(results[0].AccessToken).Payload["server"]);
    }

    [Fact]
    public async Task TokenFarFromExpiryIsNotRefreshed()
    {
        var token = new JwtSecurityToken(expires: DateTime.UtcNow.AddMinutes(10));
        // The token expires in ten minutes, and the delegate throws, so a null result shows no
        // refresh was attempted.
        Assert.Null(await AuthenticationTokenManager.ConcurrentRefreshTokenAsync("u", token, "r", true, (_, _, _) => throw new InvalidOperationException(), default));
    }

    [Theory]
    [InlineData("id-token", false)]
    [InlineData(null, true)]
    public async Task EndSessionCallsTheProviderWithTheIdToken(string idToken, bool isError)
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        Assert.Equal(isError, (await sp.GetRequiredService<IIdentityClient>().EndSessionAsync(idToken, default)).IsError);
    }

    [Theory]
    [InlineData("own", false)]
    [InlineData("no kid", true)]
    [InlineData("unknown kid", true)]
    [InlineData("forged", true)]
    public async Task ValidateTokenChecksTheSignatureWithTheProviderKey(string signer, bool isError)
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = Services(idp);
        // Only the provider's own key passes. A key with no kid, an unknown kid, or a new key
        // claiming kid "k1" must each fail.
        SecurityKey key = signer switch
        {
            "own" => idp.Key,
            "no kid" => new RsaSecurityKey(RSA.Create(2048)),
            "unknown kid" => new RsaSecurityKey(RSA.Create(2048)) { KeyId = "k2" },
            _ => new RsaSecurityKey(RSA.Create(2048)) { KeyId = "k1" },
        };
        var response = await sp.GetRequiredService<IIdentityClient>().ValidateTokenAsync(idp.Token("dave", DateTime.UtcNow.AddMinutes(5), key));
        Assert.Equal(isError, response.IsError);
        // On success the status code stays at its default value.
        Assert.Equal(isError ? HttpStatusCode.Unauthorized : default, response.HttpStatusCode);
    }

    [Fact]
    public async Task WithoutAuthorityTheClientIsDisabled()
    {
        // With no configuration section, the client is disabled and returns an empty config
        // instead of throwing.
        using var sp = new ServiceCollection().AddLogging().AddMemoryCache().AddHttpClient().AddIdentityClient().BuildServiceProvider();
        var client = sp.GetRequiredService<IIdentityClient>();
        Assert.False(client.IsEnabled);
        Assert.Null((await client.GetOidcConfigAsync(default)).AuthorizeEndpoint);
        // Options given directly without an authority are refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => new ServiceCollection().AddIdentityClient(new OpenIdConnectOptions2()));
    }
}
