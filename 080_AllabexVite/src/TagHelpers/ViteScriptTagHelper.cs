using Allabex.Vite.Factory;
using Allabex.Vite.Manifest;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.Extensions.Hosting;

namespace Allabex.Vite.TagHelpers;

/// <summary>
/// Represents a tag helper that renders JavaScript `script` tags using Vite in development mode 
/// and serves compiled scripts from a **Vite manifest** in production mode.
/// </summary>
/// <remarks>
/// **Use this helper to import ES modules with Vite during development and populate the assets 
/// into a production web app.**
/// </remarks>
/// 
/// <example>
/// **Basic usage:**
/// <code language="html">
/// &lt;vite-script entry-path="src/main.ts" /&gt;
/// </code>
/// 
/// **With a specific manifest key:**
/// <code language="html">
/// &lt;vite-script entry-path="src/main.ts" manifest-key="vite2" /&gt;
/// </code>
/// 
/// **Custom base URL (useful for dockerized Vite setups):** 
/// <code language="html">
/// &lt;vite-script entry-path="src/main.ts" base-url="http://localhost:5177/" /&gt;
/// </code>
/// </example>
/// 
/// <seealso cref="https://vite.dev/config/build-options.html#build-manifest">Vite Manifest</seealso>
[HtmlTargetElement("vite-script")]
public class ViteScriptTagHelper : TagHelper
{
    /// <summary>
    /// Gets or sets the path to the entry file in the Vite project (e.g., `src/main.ts`).
    /// </summary>
    public string EntryPath { get; set; }

    /// <summary>
    /// Gets or sets the base URL of the Vite development server. <strong>Does not require a trailing /</strong>
    /// </summary>
    /// <value>
    /// The URL where the Vite dev server is running (default: `https://localhost:5173/`).
    /// </value>
    public string BaseUrl { get; set; } = "https://localhost:5173/";

    /// <summary>
    /// Gets or sets the key of the Vite manifest to use.
    /// </summary>
    /// <value>
    /// The name of the manifest (default: `"main"`).
    /// </value>
    [HtmlAttributeName("manifest-key")]
    public string ManifestKey { get; set; } = "main";

    /// <summary>
    /// Gets or sets the view context.
    /// </summary>
    [ViewContext]
    [HtmlAttributeNotBound]
    public ViewContext ViewContext { get; set; }

    /// <summary>
    /// The environment used to determine if the application is running in development mode.
    /// </summary>
    private readonly IHostEnvironment m_hostEnvironment;

    /// <summary>
    /// The factory used to create Vite manifest instances.
    /// </summary>
    private readonly IViteManifestFactory m_viteManifestFactory;

    /// <summary>
    /// The factory used to create URL helper instances for generating URLs.
    /// </summary>
    private readonly IUrlHelperFactory m_urlHelperFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="ViteScriptTagHelper"/> class.
    /// </summary>
    public ViteScriptTagHelper(
        IHostEnvironment hostEnvironment,
        IViteManifestFactory manifestFactory,
        IUrlHelperFactory urlHelperFactory)
    {
        m_hostEnvironment = hostEnvironment;
        m_viteManifestFactory = manifestFactory;
        m_urlHelperFactory = urlHelperFactory;
    }

    /// <summary>
    /// Processes the tag helper to render a `script` tag pointing to the Vite-bundled script.
    /// </summary>
    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        // An empty or null manifest-key falls back to "main", the default entry in
        // ViteOptions.Manifests. The manifest is resolved before the environment check, so an
        // unconfigured key throws even in Development.
        var manifest = m_viteManifestFactory.Create(
            string.IsNullOrEmpty(ManifestKey) ? "main" : ManifestKey);

        string path;
        if (m_hostEnvironment.IsDevelopment())
        {
            path = $"{BaseUrl.TrimEnd('/')}/{EntryPath.TrimStart('/')}";
            output.Content.Clear();
        }
        else
        {
            var urlHelper = m_urlHelperFactory.GetUrlHelper(ViewContext);

            if (manifest[EntryPath] is null)
            {
                throw new InvalidOperationException(
                    $"Vite entry '{EntryPath}' not found in manifest.");
            }

            // The chunk's File is relative to the base directory, so BaseDirname is prefixed. With
            // BaseDirname "dist" and File "assets/main-abc.js" the content path is
            // "~/dist/assets/main-abc.js", resolved against the app's path base.
            var fileName = manifest[EntryPath]?.File;
            path = urlHelper.Content(
                "~/"
                    + (string.IsNullOrEmpty(manifest.ViteManifestOptions.BaseDirname)
                        ? string.Empty
                        : manifest.ViteManifestOptions.BaseDirname + "/")
                    + fileName);

            var fileVersionProvider = (IFileVersionProvider)ViewContext.HttpContext.RequestServices
                .GetService(typeof(IFileVersionProvider));
            path = fileVersionProvider?.AddFileVersionToPath(ViewContext.HttpContext.Request.PathBase, path) ?? path;
            output.Content.Clear();
        }

        // Both modes end as a module script, and the src set here replaces any src given in
        // markup.
        output.TagName = "script";
        output.Attributes.SetAttribute("type", "module");
        output.Attributes.SetAttribute("src", path);
        output.Content.Clear();
    }
}
