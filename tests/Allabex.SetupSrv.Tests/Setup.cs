/*
 * Builds the shared environment for the update tests: a local update server, a fresh temporary
 * working folder made the process's current directory, and the update services wired through two
 * containers. Microsoft DI builds the update client from in-memory settings that point it at the
 * server's URL. The Autofac container holds the update library's module and takes the same
 * settings object and client from the DI provider, so both containers talk to one server. Dispose
 * restores the old directory before tearing the rest down. The assembly attribute runs tests one
 * at a time, which matters because the current directory is process-wide.
 */
global using Xunit;
using System.IO.Compression;
using Autofac;
using Allabex.Services.Common.Proxy;
using Allabex.Services.Common.SslPolicy;
using Allabex.SetupSrv.ApiClient;
using Allabex.SetupSrv.ApiClient.Properties;
using Allabex.SetupSrv.ApiClient.Interfaces;
using Allabex.SetupSrv.DbUpdate.Lib.Autofac;
using Allabex.SetupSrv.DbUpdate.Lib.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.SetupSrv.Tests;

/// <summary>
/// An update server, a scratch working folder (the library keeps packages/ and logs/ under the
/// current folder) and the services the host registers: the update client (Microsoft DI) and the
/// update library's Autofac module.
/// </summary>
public sealed class Setup : IDisposable
{
    /// <summary>
    /// Read when the field is initialised, before the constructor switches folders, so Dispose can
    /// put the original back.
    /// </summary>
    private readonly string _oldDir = Directory.GetCurrentDirectory();
    public UpdateServer Server { get; } = new();
    public string WorkDir { get; } = Directory.CreateTempSubdirectory("setupsrv-work-").FullName;
    public ServiceProvider Services { get; }
    private readonly IContainer _container;

    public Setup()
    {
        // The library writes packages/ and logs/ relative to the current folder, so this switch
        // has to happen before anything resolves or runs it.
        Directory.SetCurrentDirectory(WorkDir);
        // The settings live only in memory and send every client request to this instance's server
        // port.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["UpdateDatabaseSettings:Url"] = Server.Url,
            ["UpdateDatabaseSettings:Timeout"] = "30"
        }).Build();
        Services = new ServiceCollection()
            .AddSingleton<IServerCertificateValidator, ServerCertificateValidator>()
            .AddSingleton(new ProxyProvider(() => null))
            .AddSetupSrvApiClient(configuration)
            .BuildServiceProvider();
        var builder = new ContainerBuilder();
        builder.RegisterModule(new DbUpdateModule());
        // The very instance held by the DI provider is registered here, so the library and the
        // client read one settings object.
        builder.RegisterInstance(Services.GetRequiredService<IOptions<UpdateDatabaseSettings>>());
        // The factory ignores its string argument and hands back whatever the DI provider resolves
        // for SrvUpdateApiClient.
        builder.RegisterInstance<Func<string, ISetupSrvApiClient>>(_ => Services.GetRequiredService<SrvUpdateApiClient>());
        _container = builder.Build();
    }

    public IDbUpdateManager Manager() => _container.Resolve<IDbUpdateManager>();

    /// <summary>A ".fc" file: a zip holding the named text entries.</summary>
    public static byte[] Fc(params (string Name, string Text)[] entries)
    {
        using var memory = new MemoryStream();
        // The archive is disposed at the end of this block, which writes the zip's central
        // directory; calling ToArray inside the block would return a zip that cannot be read. For
        // example, Fc(("a.sql", "x")) returns a zip with one entry a.sql holding "x".
        using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
            foreach (var (name, text) in entries)
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                    writer.Write(text);
        return memory.ToArray();
    }

    public void Dispose()
    {
        // The old directory comes back first because the work folder cannot be deleted while it is
        // still the current directory on Windows.
        Directory.SetCurrentDirectory(_oldDir);
        _container.Dispose();
        Services.Dispose();
        Server.Dispose();
        Thread.Sleep(200); // lets the task log finish its background writes
        Directory.Delete(WorkDir, true);
    }
}
