using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.Extensions.Hosting;

namespace Allabex.Vite.TagHelpers;

/// <summary>
/// Represents a tag helper for rendering the Vite React Refresh script in development environments.
/// </summary>
/// <remarks>
/// Usage: &lt;vite-refresh-script&gt;&lt;/vite-refresh-script&gt;
/// </remarks>
public class ViteRefreshScriptTagHelper : TagHelper
{
    /// <summary>
    /// Gets or sets the base URL of the Vite development server.
    /// </summary>
    public string BaseUrl { get; set; } = "https://localhost:5173/";

    /// <summary>
    /// The environment used to determine if the application is running in development mode.
    /// </summary>
    private readonly IHostEnvironment m_hostEnvironment;

    /// <summary>
    /// Initializes a new instance of the <see cref="ViteRefreshScriptTagHelper"/> class.
    /// </summary>
    /// <param name="hostEnvironment">
    /// The environment used to determine if the application is running in development mode.
    /// </param>
    /// <remarks>
    /// This constructor is used by dependency injection to provide the environment.
    /// </remarks>
    public ViteRefreshScriptTagHelper(IHostEnvironment hostEnvironment)
    {
        m_hostEnvironment = hostEnvironment;
    }

    /// <summary>
    /// Processes the tag helper to render the Vite React Refresh script.
    /// </summary>
    /// <remarks>
    /// This method will only render the script in development environments. In other 
    /// environments, no output will be generated.
    /// </remarks>
    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        // Outside Development the dev server is not running, so nothing is rendered;
        // SuppressOutput removes both the tag and its content.
        if (!m_hostEnvironment.IsDevelopment())
        {
            output.SuppressOutput();
            return;
        }

        var html = $$"""
        <script type="module">
            import RefreshRuntime from '{{BaseUrl.TrimEnd('/')}}/@react-refresh';
            RefreshRuntime.injectIntoGlobalHook(window);
            window.$RefreshReg$ = () => {};
            window.$RefreshSig$ = () => (type) => type;
            window.__vite_plugin_react_preamble_installed__ = true;
        </script>
        <script type="module" src="{{BaseUrl.TrimEnd('/')}}/@vite/client"></script>
        """.Trim();

        // An empty tag name drops the wrapper element and leaves only the two script tags.
        output.TagName = string.Empty;
        output.TagMode = TagMode.StartTagAndEndTag;
        output.Content.SetHtmlContent(html);
    }
}
