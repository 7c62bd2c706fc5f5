using Microsoft.AspNetCore.Http;

namespace Allabex.Core.WebNext.Models.Core;

/// <summary>
/// Per-request access to the current user session and HttpContext.
/// </summary>
public interface IUserSessionAccessor
{
    UserSession UserSession { get; set; }

    HttpContext HttpContext { get; set; }

    /// <summary>
    /// Code of the application's documents the request works with (for example "gz"), set by the
    /// application's middleware; null when none is set.
    /// </summary>
    string SourceDocument { get; set; }
}
