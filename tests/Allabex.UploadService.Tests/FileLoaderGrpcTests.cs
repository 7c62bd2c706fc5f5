/*
 * Starts the storage server from StorageServiceStub with a bearer token, uploads a local file
 * through FileLoaderGrpc, and downloads it under a local name the caller chooses, expecting it in
 * the cache folder under that name. Each test instance has its own temporary folder and service
 * provider. DisposeAsync stops the server, then the provider, then deletes the folder.
 */
using Allabex.Images.FileLoader.Grpc;
using Allabex.Images.FileLoader.Settings;
using Allabex.Services.Common.SslPolicy;
using Allabex.StorageService.Client;
using Allabex.StorageService.Client.ClientFactory;
using Allabex.StorageService.Client.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using StorageServiceStub;

namespace Allabex.UploadService.Tests;

public sealed class FileLoaderGrpcTests : IAsyncLifetime
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder and its own
    /// provider.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("fileloader").FullName;
    private readonly ServiceProvider services = new ServiceCollection().AddLogging().ConfigureStorageServiceClient().BuildServiceProvider();
    private Microsoft.AspNetCore.Builder.WebApplication server;

    /// <summary>070: a file asked for under a local name of the caller's is saved under that name (it went to the server's name).</summary>
    [Fact]
    public async Task FileLoaderGrpc_saves_the_download_under_the_callers_name()
    {
        (server, var address) = await StorageServer.StartAsync(Path.Combine(dir, "server"), "Bearer t");
        var loader = new FileLoaderGrpc(services.GetRequiredService<StorageGrpcClientFactory>(), services.GetRequiredService<FileStorageClient>(),
            null, new ServerCertificateValidator(), services.GetRequiredService<ILoggerFactory>());
        loader.Initialize((ImagesSettings)new GrpcStorageImagesSettings { StorageAddress = address, Schema = "Bearer", AccessToken = "t", PrimaryImagesDirectoryPath = Path.Combine(dir, "cache") });
        File.WriteAllText(Path.Combine(dir, "scan.pdf"), "pdf body");
        var id = await loader.UploadAsync(Path.Combine(dir, "scan.pdf"));

        // The second argument is the caller's local name; the last tuple item tells whether the
        // file was fetched, which is asserted to be true below.
        var (path, _, downloaded) = await loader.DownloadAsync(id, "mine.pdf");

        Assert.Equal((Path.Combine(dir, "cache", "mine.pdf"), true), (path, downloaded));
        Assert.Equal("pdf body", File.ReadAllText(path));
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        // server stays null if the test failed before starting it.
        if (server != null) await server.DisposeAsync();
        await services.DisposeAsync();
        Directory.Delete(dir, true);
    }
}
