/*
 * Checks the host's startup wiring: logging goes through a Serilog factory, and command-line
 * arguments reach the configuration. Sign-in profiles are looked up from the settings by name, and
 * a request without a session is refused unless its action is open.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Tests;

public class HostTests
{
    [Fact]
    public async Task Host_Starts_LogsThroughSerilog_AndAnswersUnknownActionWithNotFound()
    {
        // A null script means no setup SQL; the following pairs are command-line overrides read
        // into the configuration.
        await using var host = await TorgiHost.StartAsync(null, "--RtsZmoServiceSettings:Url", "http://127.0.0.1:1/", "--RtsZmoServiceSettings:ClientId", "gz");

        // Only the logger factory's type name is checked to see that Serilog is wired in.
        Assert.Contains("Serilog", host.App.Services.GetRequiredService<ILoggerFactory>().GetType().FullName);
        Assert.Equal("gz", host.App.Configuration["RtsZmoServiceSettings:ClientId"]);
        var response = await host.Client.GetAsync("/Gz/NoSuchAction");
        Assert.Equal(System.Net.HttpStatusCode.NotFound, response.StatusCode);
    }

    [Fact]
    public async Task SignInProfile_OfTheSettings_IsTheFirstForAnEmptyName_AndNoneForAnUnknownOne()
    {
        await using var host = await TorgiHost.StartAsync();
        // The registered function maps a profile name to its SQL client settings.
        var profiles = host.App.Services.GetRequiredService<Func<string, Allabex.DbClient.Configuration.SqlClientSettings>>();

        // A null name yields the first profile, whose server and database come from the test
        // settings.
        var settings = profiles(null).ConnectionSettings;
        Assert.Equal(("127.0.0.1", "gz"), (settings.Server, settings.DataBase));
        Assert.Null(profiles("nosuch"));
    }

    /// <summary>
    /// A request with no session (no sign-in cookie, no Poib header) is refused with 401; an action marked open (the captcha before sign-in) answers.
    /// </summary>
    [Fact]
    public async Task Request_WithNoSession_IsRefused_AnOpenActionAnswers()
    {
        await using var host = await TorgiHost.StartAsync();
        // Unlike host.Client, this client shares only the base address and carries no session
        // cookie or header.
        using var client = new HttpClient { BaseAddress = host.Client.BaseAddress };

        var refused = await client.PostAsync("/GzWidget/LoadSettings", new StringContent("{}", System.Text.Encoding.UTF8, "application/json"));
        var open = await client.PostAsync("/Captcha/GetCaptcha", new StringContent("{\"Login\":\"ivanov\"}", System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal((System.Net.HttpStatusCode.Unauthorized, System.Net.HttpStatusCode.OK), (refused.StatusCode, open.StatusCode));
    }
}
