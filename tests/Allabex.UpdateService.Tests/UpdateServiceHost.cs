/*
 * Class fixture that builds a temporary update store and hosts the update service in memory
 * through WebApplicationFactory. The constructor first lays out the folders, the zip, the image
 * and the descriptions. It then writes a config that points Storage.Location at UPDATES, requires
 * login with Basic authorization allowed, and locks the admin after 2 wrong attempts for 600
 * seconds. The path of that config is passed to Program as the ConfigFile setting. Tests reach the
 * host through Client, which logs in by a form post, or through Service from the container.
 * Dispose stops the host before deleting the files, retrying while they are still busy.
 */
using Xunit;
using System.IO.Compression;
using System.Net;
using Allabex.UpdateDescriptionGenerator;
using Allabex.UpdateService;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.UpdateService.Tests;

/// <summary>
/// The update service started through its Program over a temporary update folder:
/// App/1.0.0.0 (a.txt, sub/b.txt, a description made by 033's generator), App/2.0.0.0 (a
/// description that misses extra.txt), App/App_1.1.zip (1.1/c.txt) and App/App.png.
/// </summary>
public sealed class UpdateServiceHost : IDisposable
{
    /// <summary>
    /// A fresh folder name for each fixture, so parallel or repeated runs do not share a store.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "updsvc-" + Guid.NewGuid().ToString("N"));
    public readonly WebApplicationFactory<Program> Factory;

    public UpdateServiceHost()
    {
        var v1 = Directory.CreateDirectory(Path.Combine(Root, "UPDATES", "App", "1.0.0.0"));
        File.WriteAllText(Path.Combine(v1.FullName, "a.txt"), "hello update");
        Directory.CreateDirectory(Path.Combine(v1.FullName, "sub"));
        File.WriteAllText(Path.Combine(v1.FullName, "sub", "b.txt"), "0123456789");
        // Written after a.txt and sub/b.txt, so the description covers both files.
        WriteDescription(v1);
        var v2 = Directory.CreateDirectory(Path.Combine(Root, "UPDATES", "App", "2.0.0.0"));
        WriteDescription(v2);
        File.WriteAllText(Path.Combine(v2.FullName, "extra.txt"), "not described");
        // Four bytes are enough for the image tests, which check the content type and the length
        // served.
        File.WriteAllBytes(Path.Combine(Root, "UPDATES", "App", "App.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47 });
        Directory.CreateDirectory(Path.Combine(Root, "zip", "1.1"));
        File.WriteAllText(Path.Combine(Root, "zip", "1.1", "c.txt"), "zipped");
        // With the base directory included, the entry is 1.1/c.txt, so the archive holds version
        // 1.1.
        ZipFile.CreateFromDirectory(Path.Combine(Root, "zip", "1.1"), Path.Combine(Root, "UPDATES", "App", "App_1.1.zip"), CompressionLevel.Optimal, true);

        string config = Path.Combine(Root, "updateservice.config");
        File.WriteAllText(config, $"""
            <configuration><appSettings>
              <add key="Storage.Location" value="{Path.Combine(Root, "UPDATES")}" />
              <add key="Authorization.Required" value="true" />
              <add key="Authorization.Basic" value="true" />
              <add key="Authorization.Credentials" value="UserName=upd;Password=secret" />
              <add key="Admin.Enabled" value="true" />
              <add key="Admin.Credentials" value="UserName=admin;Password=adm" />
              <add key="Admin.LoginAttempts" value="2" />
              <add key="Admin.LockPeriod" value="600" />
              <add key="UpdateDescription.Enabled" value="true" />
            </appSettings></configuration>
            """);
        // The setting is read by Program; the host itself is built when Services or CreateClient
        // is first used.
        Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.UseSetting("ConfigFile", config));
    }

    private static void WriteDescription(DirectoryInfo dir)
    {
        using var generator = new Generator(GeneratorMode.GENERATE);
        // The generated JSON is stored under the name ~updateDescription.json in the version
        // folder it describes.
        File.WriteAllText(Path.Combine(dir.FullName, "~updateDescription.json"), generator.GenerateJson(dir, Array.Empty<string>()));
    }

    /// <summary>
    /// Resolving the service from the host's container starts the host if no client has done so
    /// yet.
    /// </summary>
    public IUpdateService Service => Factory.Services.GetRequiredService<IUpdateService>();

    public HttpClient Client(bool login = true)
    {
        var client = Factory.CreateClient();
        if (login)
        {
            // The user name is sent in upper case while the config holds "upd", and login still
            // answers OK. The client keeps the session for its later requests.
            var response = client.PostAsync("api/Login", Form(("userName", "UPD"), ("password", "secret"))).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }
        return client;
    }

    /// <summary>
    /// Turns name/value pairs into a URL-encoded form body.
    /// </summary>
    public static FormUrlEncodedContent Form(params (string, string)[] fields) =>
        new(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));

    public void Dispose()
    {
        // Stopping the host first lets the service release its files before the folders are
        // removed.
        Factory.Dispose();
        // a file the stopping service still writes (its log) may make a folder not empty for a moment: try again
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                if (Directory.Exists(Root))
                    Directory.Delete(Root, true);
                // App_Data beside the test binaries is a folder the running service may leave
                // behind.
                string appData = Path.Combine(AppContext.BaseDirectory, "App_Data");
                if (Directory.Exists(appData))
                    Directory.Delete(appData, true);
                return;
            }
            catch (IOException) when (attempt < 5)
            {
                Thread.Sleep(200);
            }
        }
    }
}
