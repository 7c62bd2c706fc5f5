using System.Net;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Tests;

public class HostTests
{
    [Fact]
    public async Task Host_starts_reads_configuration_and_serves_controllers_by_convention()
    {
        await using var host = await TestHost.StartAsync("--ChatBot:PageSize=15");

        Assert.Equal("15", await host.Client.GetStringAsync("ChatBot/GetPageSize"));
    }

    [Fact]
    public async Task Unknown_action_gets_not_found()
    {
        await using var host = await TestHost.StartAsync();

        var response = await host.Client.GetAsync("ChatBot/NoSuchAction");

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
    }

    [Fact]
    public async Task Failure_of_an_outside_service_is_answered_with_the_error_report()
    {
        await using var host = await TestHost.StartAsync("--ChatBot:Url=http://127.0.0.1:1");

        var response = await host.Client.GetAsync("ChatBot/ChatListChatBot");
        var error = JObject.Parse(await response.Content.ReadAsStringAsync());

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Equal((true, typeof(HttpRequestException).FullName), ((bool)error["isError"]!, (string)error["exceptionType"]));
    }
}
