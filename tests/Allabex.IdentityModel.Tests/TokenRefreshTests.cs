using System.IdentityModel.Tokens.Jwt;
using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Extensions;
using Allabex.Services.Common.Models;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.IdentityModel.Tests;

public class TokenRefreshTests
{
    // A token close to expiry, refreshed twice in turn, asks the provider once: the second request takes the
    // first one's result (it refreshed again with the refresh token already spent).
    [Fact]
    public async Task SecondRefreshOfANearlyExpiredTokenTakesTheFirstResult()
    {
        var handler = new JwtSecurityTokenHandler();
        var old = handler.WriteToken(new JwtSecurityToken(expires: DateTime.UtcNow.AddSeconds(60)));
        var calls = 0;
        Task<TokenResponseModel> Refresh(string at, string rt, CancellationToken ct) => Task.FromResult(new TokenResponseModel(
            handler.WriteToken(new JwtSecurityToken(expires: DateTime.UtcNow.AddHours(++calls))), "r" + calls, null));
        var user = Guid.NewGuid().ToString();

        var first = await AuthenticationTokenManager.ConcurrentRefreshTokenAsync(user, old, "r0", true, Refresh, default);
        var second = await AuthenticationTokenManager.ConcurrentRefreshTokenAsync(user, old, "r0", true, Refresh, default);

        Assert.Equal(1, calls);
        Assert.Equal(first.AccessToken, second.AccessToken);
    }

    // A refresh asked with an access token that is no JWT answers Unauthorized (it threw).
    [Fact]
    public async Task RefreshWithAMalformedTokenAnswersUnauthorized()
    {
        await using var idp = await FakeIdp.StartAsync();
        using var sp = new ServiceCollection().AddLogging().AddMemoryCache().AddSingleton<IServerCertificateValidator, ServerCertificateValidator>()
            .AddIdentityClient(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["OpenIdConnect:Authority"] = idp.Url, ["OpenIdConnect:ClientId"] = "web",
                ["OpenIdConnect:ClientSecret"] = "secret", ["OpenIdConnect:RequireHttpsMetadata"] = "false",
            }).Build().GetSection(OpenIdConnectOptions2.NAME)).BuildServiceProvider();

        var result = await sp.GetRequiredService<IIdentityClient>().RefreshTokenAsync("not a token", "r", default);

        Assert.True(result.IsError);
        Assert.Equal(0, idp.RefreshCalls);
    }
}
