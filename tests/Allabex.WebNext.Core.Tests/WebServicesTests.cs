/*
 * Tests three web services on files under a temporary folder: the temp folder cleaner, the
 * front-end bundle manifest reader and the HTML template utilities. xUnit creates a new instance
 * for each test, so each test gets its own root folder, and Dispose deletes that folder with
 * everything in it. WriteFile backdates each file's last write time, which lets the cleaner's age
 * rule be checked without waiting.
 */
using Allabex.WebNext.Core.Configuration;
using Allabex.WebNext.Core.Services.AppStyleProvider;
using Allabex.WebNext.Core.Services.HtmlTemplateUtilsServices;
using Allabex.WebNext.Core.Services.NextBundlerManifest;
using Allabex.WebNext.Core.Services.TempCleaner;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Jobs: the temp folder cleaner and the front-end bundle manifest.
/// </summary>
public sealed class WebServicesTests : IDisposable
{
    /// <summary>
    /// Created when the instance is built, so every test starts from an empty folder of its own.
    /// </summary>
    private readonly string m_root = Directory.CreateTempSubdirectory("webnext_core_").FullName;

    public void Dispose() => Directory.Delete(m_root, true);

    /// <summary>
    /// Writes a one-character file, creating its folders, and sets its last write time back by age.
    /// Returns the full path for later checks.
    /// </summary>
    private string WriteFile(string relativePath, TimeSpan age)
    {
        var path = Path.Combine(m_root, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "x");
        File.SetLastWriteTimeUtc(path, DateTime.UtcNow - age);
        return path;
    }

    [Fact]
    public async Task TempCleanerDeletesOnlyObsoleteFilesOutsideExceptions()
    {
        // Ages of 7 hours and 1 hour put the cleaner's age limit between them. The two files 2
        // days old are kept only by the exceptions: one by name (given in upper case, so the name
        // match ignores case) and one by the "keep" subfolder.
        var old = WriteFile("temp/a/report.pdf", TimeSpan.FromHours(7));
        var fresh = WriteFile("temp/a/fresh.pdf", TimeSpan.FromHours(1));
        var keptByName = WriteFile("temp/a/readme.txt", TimeSpan.FromDays(2));
        var keptByFolder = WriteFile("temp/keep/old.pdf", TimeSpan.FromDays(2));
        var service = new TempCleanerService(Options.Create(new TempCleanerSettings
        {
            Paths = new[] { Path.Combine(m_root, "temp") },
            ExceptSubpaths = new[] { "keep" },
            ExceptNames = new[] { "README.TXT" }
        }), NullLogger<TempCleanerService>.Instance);
        // The hosted cleaner runs the service in the background. The loop waits until the service
        // has run at least once, checking every 20 ms and giving up after 30 seconds. The cleaner
        // is stopped before the files are checked.
        using var cleaner = new TempCleaner(NullLogger<TempCleaner>.Instance, service);

        await cleaner.StartAsync(CancellationToken.None);
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (service.ExecutionCount == 0 && DateTime.UtcNow < deadline)
            await Task.Delay(20);
        await cleaner.StopAsync(CancellationToken.None);

        Assert.False(File.Exists(old));
        Assert.True(File.Exists(fresh) && File.Exists(keptByName) && File.Exists(keptByFolder));
    }

    /// <summary>
    /// Minimal host environment; NextBundlerManifest here only needs WebRootPath.
    /// </summary>
    private class WebRoot : IWebHostEnvironment
    {
        public string WebRootPath { get; set; }
        public IFileProvider WebRootFileProvider { get; set; }
        public string ApplicationName { get; set; }
        public IFileProvider ContentRootFileProvider { get; set; }
        public string ContentRootPath { get; set; }
        public string EnvironmentName { get; set; }
    }

    [Theory]
    [InlineData("/", "/next-app/js/entry.1.js")]
    [InlineData("/budget", "/budget/next-app/js/entry.1.js")]
    public void BundleManifestGivesEntryLinksUnderPathBase(string pathBase, string expected)
    {
        // WriteFile creates the .bundler folders; the next line replaces the file's content with
        // the manifest JSON.
        WriteFile("wwwroot/next-app/.bundler/manifest.json", TimeSpan.Zero);
        File.WriteAllText(Path.Combine(m_root, "wwwroot/next-app/.bundler/manifest.json"), "{\"next-app-entry.js\": \"/js/entry.1.js\"}");
        // The manifest maps next-app-entry.js to "/js/entry.1.js". The link gets the output folder
        // and the path base in front: "/" adds nothing, and "/budget" gives
        // "/budget/next-app/js/entry.1.js". The manifest has no style entry, so MainStyleEntry is
        // null.
        using var manifest = new NextBundlerManifest(NullLogger<NextBundlerManifest>.Instance,
            Options.Create(new PathBaseOptions { PathBase = pathBase }),
            Options.Create(new NextBundlerOptions { OutputDir = "next-app" }),
            new WebRoot { WebRootPath = Path.Combine(m_root, "wwwroot") });

        Assert.Equal(expected, manifest.MainScriptEntry);
        Assert.Null(manifest.MainStyleEntry);
    }

    /// <summary>
    /// Fixed logo paths for the template utilities; AppLogoUrl is expected to pass the loader logo
    /// through unchanged.
    /// </summary>
    private class FixedStyle : IAppStyleProvider
    {
        public AppStyleFavIconsPaths FavIconsPath { get; } = new AppStyleFavIconsPaths();
        public string LoaderLogo => "/img/logo.svg";
        public string MailLogo => "/img/mail.svg";
    }

    [Fact]
    public void HtmlTemplateShowsApplicationTitleAndLogo()
    {
        // The earlier ApplicationContext.Current is put back in finally, since this test sets
        // WebApplicationContext.Current to a new context with its own application name.
        var previous = Allabex.Core.ApplicationContext.Current;
        WebApplicationContext.Current = new WebApplicationContext { AppName = "Бюджет" };
        try
        {
            var utils = new HtmlTemplateUtilsServices(new FixedStyle(), Options.Create(new PathBaseOptions { PathBase = "/budget" }));

            // The title is the application name, a space and the context's ApplicationVersion.
            Assert.Equal("Бюджет " + WebApplicationContext.Current.ApplicationVersion, utils.AppTitle);
            Assert.Equal("/img/logo.svg", utils.AppLogoUrl);
            Assert.Equal("/budget", utils.PathBase);
        }
        finally
        {
            Allabex.Core.ApplicationContext.Current = previous;
        }
    }
}
