/*
 * Covers the script, style and refresh-script tag helpers and the manifest factory, using a
 * manifest in a temporary root. Services builds a host for a given environment: in Production the
 * helpers read the manifest under "dist", and in Development they point at the dev server. Render
 * creates any helper as Razor would, sets its ViewContext where it has one, applies the test's
 * settings and returns the written HTML. The constructor writes the manifest under ".vite"; one
 * test deletes that folder to check the bare-name location.
 */
using System.Text.Encodings.Web;
using Allabex.Vite.Extensions;
using Allabex.Vite.Factory;
using Allabex.Vite.TagHelpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.Vite.Tests;

public sealed class ViteTagHelperTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own directory, removed in Dispose.
    /// </summary>
    private readonly string m_root = Directory.CreateTempSubdirectory().FullName;

    // main.ts imports shared.js, which imports main.ts back (a cycle).
    private const string MANIFEST = """
        {"src/main.ts":{"file":"assets/main-1.js","isEntry":true,"css":["assets/main-1.css"],"imports":["_shared.js"]},
         "_shared.js":{"file":"assets/shared-2.js","css":["assets/shared-2.css"],"imports":["src/main.ts"]}}
        """;

    public ViteTagHelperTests() => WriteManifest(".vite/manifest.json", MANIFEST);

    public void Dispose() => Directory.Delete(m_root, true);

    private void WriteManifest(string path, string json)
    {
        var file = Path.Combine(m_root, "dist", path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, json);
    }

    private IServiceProvider Services(string environment)
    {
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { EnvironmentName = environment, ContentRootPath = m_root, WebRootPath = m_root });
        builder.Configuration["Vite:Manifests:main:BaseDirname"] = "dist";
        builder.Services.AddViteService(builder.Configuration);
        builder.Services.AddMvc();
        return builder.Build().Services;
    }

    // Creates the helper as Razor does and renders it in a request under path base "/app".
    private static string Render<T>(IServiceProvider services, Action<T> set) where T : TagHelper
    {
        var helper = ActivatorUtilities.CreateInstance<T>(services);
        var http = new DefaultHttpContext { RequestServices = services };
        http.Request.PathBase = "/app";
        // Not every helper has a ViewContext property, so reflection sets it only where one is
        // present.
        typeof(T).GetProperty("ViewContext")?.SetValue(helper, new ViewContext { HttpContext = http, RouteData = new RouteData(), ActionDescriptor = new ActionDescriptor() });
        set(helper);
        var output = new TagHelperOutput("vite", [], (_, _) => Task.FromResult<TagHelperContent>(new DefaultTagHelperContent()));
        helper.Process(new TagHelperContext([], new Dictionary<object, object>(), "id"), output);
        using var writer = new StringWriter();
        output.WriteTo(writer, HtmlEncoder.Default);
        return writer.ToString();
    }

    /// <summary>
    /// The entry may be given with or without the "dist" prefix. In Development the entry path is
    /// joined to the dev server URL as given.
    /// </summary>
    [Theory]
    [InlineData("Production", "src/main.ts", "/app/dist/assets/main-1.js")]
    [InlineData("Production", "dist/src/main.ts", "/app/dist/assets/main-1.js")]
    [InlineData("Development", "/src/main.ts", "https://localhost:5173/src/main.ts")]
    public void ScriptTag_PointsToManifestFileOrDevServer(string environment, string entry, string src)
    {
        var html = Render<ViteScriptTagHelper>(Services(environment), h => h.EntryPath = entry);

        Assert.StartsWith("<script ", html);
        Assert.Contains($"type=\"module\" src=\"{src}\"></script>", html);
    }

    [Fact]
    public void ScriptTag_ThrowsForUnknownEntryOrManifest()
    {
        var services = Services("Production");

        // An entry missing from the manifest throws InvalidOperationException; an unconfigured
        // ManifestKey such as "admin" throws ArgumentException.
        Assert.Throws<InvalidOperationException>(() => Render<ViteScriptTagHelper>(services, h => h.EntryPath = "src/none.ts"));
        Assert.Throws<ArgumentException>(() => Render<ViteScriptTagHelper>(services, h => { h.EntryPath = "src/main.ts"; h.ManifestKey = "admin"; }));
    }

    /// <summary>
    /// An import's stylesheets come before the entry's own. An unknown entry, or the Development
    /// environment, renders nothing rather than throwing.
    /// </summary>
    [Theory]
    [InlineData("Production", "src/main.ts", "<link rel=\"stylesheet\" href=\"/app/dist/assets/shared-2.css\" />\n<link rel=\"stylesheet\" href=\"/app/dist/assets/main-1.css\" />\n")]
    [InlineData("Production", "src/none.ts", "")]
    [InlineData("Development", "src/main.ts", "")]
    public void StyleTag_LinksCssOfEntryAndItsImports(string environment, string entry, string expected)
    {
        Assert.Equal(expected.Replace("\n", Environment.NewLine), Render<ViteStyleTagHelper>(Services(environment), h => h.EntryPath = entry));
    }

    [Theory]
    [InlineData("Development", true)]
    [InlineData("Production", false)]
    public void RefreshScriptTag_OnlyInDevelopment(string environment, bool rendered)
    {
        // BaseUrl is used as given, trailing slash included, to build both the refresh runtime and
        // client URLs.
        var html = Render<ViteRefreshScriptTagHelper>(Services(environment), h => h.BaseUrl = "http://localhost:5177/");

        Assert.Equal(rendered, html.Contains("import RefreshRuntime from 'http://localhost:5177/@react-refresh';"));
        Assert.Equal(rendered, html.EndsWith("<script type=\"module\" src=\"http://localhost:5177/@vite/client\"></script>"));
    }

    [Fact]
    public async Task ManifestFactory_CachesManifestAndReloadsItWhenChanged()
    {
        // A manifest written without the ".vite" folder is found by its bare name.
        Directory.Delete(Path.Combine(m_root, "dist", ".vite"), true);
        // With the .vite folder gone, the manifest is found at dist/manifest.json.
        WriteManifest("manifest.json", MANIFEST);
        var factory = Services("Production").GetRequiredService<IViteManifestFactory>();
        var manifest = factory.Create("main");

        // The factory keeps one manifest per key, so both calls return the same object.
        Assert.Same(manifest, factory.Create("main"));
        Assert.Equal("assets/main-1.js", manifest["src/main.ts"].File);

        // The cached manifest picks up the rewritten file in place, but not at once, so the loop
        // polls for up to 30 seconds.
        WriteManifest("manifest.json", MANIFEST.Replace("main-1.js", "main-9.js"));
        for (var i = 0; i < 300 && manifest["src/main.ts"]?.File != "assets/main-9.js"; i++)
        {
            await Task.Delay(100);
        }

        Assert.Equal("assets/main-9.js", manifest["src/main.ts"].File);
        ((IDisposable)manifest).Dispose();
    }
}
