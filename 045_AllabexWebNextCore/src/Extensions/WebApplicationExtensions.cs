using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.Extensions;

/// <summary>
/// Set-up of the built web application.
/// </summary>
public static class WebApplicationExtensions
{
    /// <summary>
    /// Serves the application under the path base of ServiceSettings:PathBase (e.g. "/web"), when
    /// one is set.
    /// </summary>
    public static WebApplication InitPathBase(this WebApplication app, IConfiguration configuration)
    {
        var pathBase = configuration.GetValue<string>("ServiceSettings:PathBase")?.Trim('/');
        if (!string.IsNullOrEmpty(pathBase))
            app.UsePathBase("/" + pathBase);
        return app;
    }
}
