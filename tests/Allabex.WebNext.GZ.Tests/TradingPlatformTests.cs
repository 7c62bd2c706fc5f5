/*
 * Runs the trading platform stub with a client id and one user, points the host's RtsZmoService at
 * it and checks sign-in tokens and the platform's error. A second host with an empty ClientId
 * checks that the service refuses to be built.
 */
using Allabex.Core.Exceptions;
using Allabex.WebNext.GZ.Service.RtsZmo;
using Microsoft.Extensions.DependencyInjection;
using TradingPlatformStub;

namespace Allabex.WebNext.GZ.Tests;

public class TradingPlatformTests
{
    [Fact]
    public async Task GetToken_SignsIn_AndAWrongPasswordGetsThePlatformsError()
    {
        await using var platform = await Stub.StartAsync(TradingPlatformServer.Create, "--ClientId", "gz", "--Users:ivanov", "secret");
        // The ClientId must match the stub's own, and the service path is appended to the stub's
        // address.
        await using var host = await TorgiHost.StartAsync(null, "--RtsZmoServiceSettings:Url", platform.Url + "/RtsWebService.svc", "--RtsZmoServiceSettings:ClientId", "gz");
        using var scope = host.App.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<RtsZmoService>();

        var token = await service.GetTokenAsync("ivanov", "secret");
        // The test expects the token wrapped in a Token element, 32 hex digits.
        Assert.Matches("^<Token>[0-9a-f]{32}</Token>$", token);

        // A rejected password surfaces as SoftException carrying the platform's message.
        var error = await Assert.ThrowsAsync<SoftException>(() => service.GetTokenAsync("ivanov", "wrong"));
        Assert.Contains("Неверное имя пользователя или пароль", error.Message);
    }

    [Fact]
    public async Task Service_WithoutClientId_IsRefused()
    {
        // "ClientId=" sets the value to empty; the port-1 address is never called because
        // resolving the service fails first.
        await using var host = await TorgiHost.StartAsync(null, "--RtsZmoServiceSettings:Url", "http://127.0.0.1:1/", "--RtsZmoServiceSettings:ClientId=");
        using var scope = host.App.Services.CreateScope();

        // Autofac wraps the service's own error.
        var error = Assert.ThrowsAny<Exception>(() => scope.ServiceProvider.GetRequiredService<RtsZmoService>());
        // GetBaseException unwraps to the innermost exception, the one the service itself threw.
        Assert.Equal("ClientId must be set", Assert.IsType<InvalidOperationException>(error.GetBaseException()).Message);
    }
}
