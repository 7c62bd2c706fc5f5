using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Tests;

public class HostTests
{
    [Fact]
    public async Task Host_Starts_LogsThroughSerilog_AndAnswersUnknownActionWithNotFound()
    {
        await using var host = await TorgiHost.StartAsync(null, "--RtsZmoServiceSettings:Url", "http://127.0.0.1:1/", "--RtsZmoServiceSettings:ClientId", "gz");

        Assert.Contains("Serilog", host.App.Services.GetRequiredService<ILoggerFactory>().GetType().FullName);
        Assert.Equal("gz", host.App.Configuration["RtsZmoServiceSettings:ClientId"]);
        var response = await host.Client.GetAsync("/Gz/NoSuchAction");
        Assert.Equal(System.Net.HttpStatusCode.NotFound, response.StatusCode);
    }

    [Fact]
    public async Task SignInProfile_OfTheSettings_IsTheFirstForAnEmptyName_AndNoneForAnUnknownOne()
    {
        await using var host = await TorgiHost.StartAsync();
        var profiles = host.App.Services.GetRequiredService<Func<string, Allabex.DbClient.Configuration.SqlClientSettings>>();

        var settings = profiles(null).ConnectionSettings;
        Assert.Equal(("127.0.0.1", "gz"), (settings.Server, settings.DataBase));
        Assert.Null(profiles("nosuch"));
    }
}
