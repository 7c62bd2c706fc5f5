// Stands in for the outside gRPC file storage service that 030's FileStorageClient calls: a small
// ASP.NET Core gRPC (and gRPC-Web) server keeping the files in a local folder.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;

namespace StorageServiceStub;

public static class StorageServer
{
    /// <summary>
    /// Runs the server: --root FOLDER (files), --urls URL (default http://127.0.0.1:5080),
    /// --token "Schema Token" (the Authorization value required, none when empty), --pathbase /PATH
    /// (served in a subdirectory, as behind a proxy).
    /// </summary>
    public static async Task Main(string[] args)
    {
        var app = Build(args);
        await app.RunAsync();
    }

    /// <summary>
    /// Starts a server on a free port of 127.0.0.1 and tells its address (https with the certificate, when given).
    /// </summary>
    public static async Task<(WebApplication App, string Address)> StartAsync(string rootFolder, string token = null, string pathBase = "",
        System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = null)
    {
        var app = Build(new[] { "--root", rootFolder, "--urls", (certificate == null ? "http" : "https") + "://127.0.0.1:0", "--token", token ?? "", "--pathbase", pathBase }, certificate);
        await app.StartAsync();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return (app, address);
    }

    private static WebApplication Build(string[] args, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = null)
    {
        var builder = WebApplication.CreateSlimBuilder(args);
        builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
        builder.WebHost.ConfigureKestrel(o => o.ConfigureEndpointDefaults(e => e.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http2));
        if (certificate != null)
            builder.WebHost.UseKestrelHttpsConfiguration().ConfigureKestrel(o => o.ConfigureHttpsDefaults(h => h.ServerCertificate = certificate));
        builder.Services.AddGrpc();
        builder.Services.AddSingleton(new FolderStorage(builder.Configuration["root"] ?? "storage", builder.Configuration["token"]));
        var app = builder.Build();
        if (!string.IsNullOrEmpty(builder.Configuration["pathbase"]))
            app.UsePathBase(builder.Configuration["pathbase"]);
        app.UseRouting();
        app.UseGrpcWeb(new GrpcWebOptions { DefaultEnabled = true });
        app.MapGrpcService<StorageServiceImpl>();
        return app;
    }
}
