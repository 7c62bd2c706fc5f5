/*
 * Starts the upload web application in memory for the tests. Its storage points at a new temporary
 * folder, debug is on, and any per-test settings are layered on through an in-memory configuration
 * source. Tests take an HttpClient from Basic or CreateClient and post text through Upload, which
 * returns the link the service sends back as JSON. Disposing the host removes the folder.
 */
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;

namespace Allabex.UploadService.Tests;

/// <summary>
/// The upload service as Program starts it, on a temp storage folder; settings override appsettings.json.
/// </summary>
sealed class UploadHost : WebApplicationFactory<Program>
{
    public readonly string Dir = Directory.CreateTempSubdirectory("upload").FullName;
    private readonly Dictionary<string, string> settings;

    public UploadHost(params (string Key, string Value)[] overrides)
    {
        settings = new() { ["UploadService:StorageLocation"] = Dir, ["UploadService:DebugEnabled"] = "true" };
        // Each override key gets the UploadService: prefix, so ("MaxUploadFileSize", "1048576")
        // sets UploadService:MaxUploadFileSize, and a key repeated from the defaults replaces it.
        foreach (var (key, value) in overrides) settings["UploadService:" + key] = value;
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(settings));

    public HttpClient Basic(string credentials = "admin:admin")
    {
        var client = CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
        return client;
    }

    /// <summary>
    /// Uploads the text as one stream; returns the file link.
    /// </summary>
    public static async Task<string> Upload(HttpClient client, string user, string name, string text, string extra = "")
    {
        var response = await client.PostAsync($"api/UploadFile?filePrefix={user}&FileName={name}&Size={Encoding.UTF8.GetByteCount(text)}{extra}", new StringContent(text));
        return System.Text.Json.JsonSerializer.Deserialize<string>(await response.Content.ReadAsStringAsync());
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The folder is removed only after the base host is disposed, recursively, so nothing the
        // service wrote is left behind.
        if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
    }
}
