using Microsoft.AspNetCore.Http;

namespace Allabex.Core.WebNext.Models.Core;

/// <summary>
/// Per-request access to the current user session and HttpContext.
/// </summary>
public interface IUserSessionAccessor
{
    UserSession UserSession { get; set; }

    HttpContext HttpContext { get; set; }
}
