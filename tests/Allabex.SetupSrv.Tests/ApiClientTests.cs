/*
 * Checks the set-up server API client registered through the test Setup against files that
 * Setup.Server serves. It covers file hashes, error responses and shared-file downloads.
 */
using System.Net;
using Allabex.SetupSrv.ApiClient;
using Allabex.SetupSrv.ApiClient.HttpApiClient;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.SetupSrv.Tests;

public class ApiClientTests
{
    [Fact]
    public async Task AddSetupSrvApiClient_ClientTalksToConfiguredServer()
    {
        using var setup = new Setup();
        // A package file with the content "abc" whose hash is asked for below.
        setup.Server.Put("packages/g1/a.fc", "abc");
        var client = setup.Services.GetRequiredService<SrvUpdateApiClient>();

        var hash = await client.GetNewHash("g1", "a.fc", "2");

        // The expected upper-case hex hash of that content. A file the server lacks gives an empty
        // string rather than an exception.
        Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", hash);
        Assert.Equal("", await client.GetNewHash("g1", "missing.fc", "2"));
    }

    [Fact]
    public async Task JsonRequest_NonSuccess_ThrowsWithServerBody()
    {
        using var setup = new Setup();
        var client = setup.Services.GetRequiredService<SrvUpdateApiClient>();

        // A non-success response throws RequestException, which carries both the status code and
        // the body the server sent.
        var e = await Assert.ThrowsAsync<RequestException>(() => client.ExecuteGetRequestAsync<object>("SrvUpdateService/Update.mvc/Nothing"));

        Assert.Equal(HttpStatusCode.NotFound, e.StatusCode);
        Assert.Contains("not found: Nothing", e.Response);
    }

    [Theory]
    [InlineData("shared/f.fc", true)]
    [InlineData("shared/other.fc", false)]
    public async Task LoadSharedFile_TellsWhetherTheFileCame(string serverFile, bool loaded)
    {
        using var setup = new Setup();
        setup.Server.Put(serverFile, "data");
        var client = setup.Services.GetRequiredService<SrvUpdateApiClient>();

        // The file is looked up by name under shared/ on the server. The result tells whether it
        // arrived, and the relative target path is resolved against the current directory.
        Assert.Equal(loaded, await client.LoadSharedFile("f.fc", "Content/f.fc"));
        Assert.Equal(loaded, File.Exists("Content/f.fc"));
    }
}
