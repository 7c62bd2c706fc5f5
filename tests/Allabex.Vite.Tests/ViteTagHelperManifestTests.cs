/*
 * Renders the Vite script tag helper and reads manifests from a manifest written into a temporary
 * content root. The cases are a null chunk, the appended file version, and keys whose folder
 * begins with the base directory's name. The constructor gives each test a fresh directory, and
 * Dispose removes it. Services builds a Production host rooted there, with the "main" manifest
 * under "dist".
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

public sealed class ViteTagHelperManifestTests : IDisposable
{
    /// <summary>
    /// A new unique directory for every test instance.
    /// </summary>
    private readonly string m_root = Directory.CreateTempSubdirectory().FullName;

    public ViteTagHelperManifestTests()
    {
        Directory.CreateDirectory(Path.Combine(m_root, "dist", ".vite"));
        // "district/main.ts" shares its first letters with the base directory "dist", and
        // "src/empty.ts" maps to null.
        File.WriteAllText(Path.Combine(m_root, "dist", ".vite", "manifest.json"), """
            {"src/main.ts":{"file":"assets/main-1.js","isEntry":true},
             "district/main.ts":{"file":"assets/district-3.js","isEntry":true},
             "src/empty.ts":null}
            """);
    }

    public void Dispose() => Directory.Delete(m_root, true);

    private IServiceProvider Services()
    {
        // Production makes the helpers read the built manifest.
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { EnvironmentName = "Production", ContentRootPath = m_root, WebRootPath = m_root });
        builder.Configuration["Vite:Manifests:main:BaseDirname"] = "dist";
        builder.Services.AddViteService(builder.Configuration);
        builder.Services.AddMvc();
        return builder.Build().Services;
    }

    private static string RenderScript(IServiceProvider services, string entry)
    {
        var helper = ActivatorUtilities.CreateInstance<ViteScriptTagHelper>(services);
        var http = new DefaultHttpContext { RequestServices = services };
        // The generated URLs must start with the path base "/app", ahead of the base directory.
        http.Request.PathBase = "/app";
        helper.ViewContext = new ViewContext { HttpContext = http, RouteData = new RouteData(), ActionDescriptor = new ActionDescriptor() };
        helper.EntryPath = entry;
        // The attribute list and child content are empty, so the helper writes the whole tag
        // itself.
        var output = new TagHelperOutput("vite-script", [], (_, _) => Task.FromResult<TagHelperContent>(new DefaultTagHelperContent()));
        helper.Process(new TagHelperContext([], new Dictionary<object, object>(), "id"), output);
        using var writer = new StringWriter();
        output.WriteTo(writer, HtmlEncoder.Default);
        return writer.ToString();
    }

    // An entry whose chunk is null in the manifest is refused (the script pointed at the base directory).
    [Fact]
    public void ScriptTag_ThrowsForANullChunk()
    {
        Assert.Throws<InvalidOperationException>(() => RenderScript(Services(), "src/empty.ts"));
    }

    // The script's src carries the file's version (the asp-append-version attribute was written out as it is).
    [Fact]
    public void ScriptTag_AppendsTheFileVersion()
    {
        Directory.CreateDirectory(Path.Combine(m_root, "dist", "assets"));
        // The file has to exist for a version to be computed from it.
        File.WriteAllText(Path.Combine(m_root, "dist", "assets", "main-1.js"), "export {};");

        var html = RenderScript(Services(), "src/main.ts");

        Assert.Contains("src=\"/app/dist/assets/main-1.js?v=", html);
        Assert.DoesNotContain("asp-append-version", html);
    }

    // A key whose first folder only begins with the base directory's name keeps it (it was cut to "rict/main.ts").
    [Fact]
    public void Manifest_FindsAKeyWhoseFolderBeginsWithTheBaseDirectoryName()
    {
        var manifest = Services().GetRequiredService<IViteManifestFactory>().Create("main");

        Assert.Equal("assets/district-3.js", manifest["district/main.ts"]?.File);
        // A key that carries the base directory prefix finds the same entry as the bare key.
        Assert.Equal("assets/main-1.js", manifest["dist/src/main.ts"]?.File);
        ((IDisposable)manifest).Dispose();
    }
}
