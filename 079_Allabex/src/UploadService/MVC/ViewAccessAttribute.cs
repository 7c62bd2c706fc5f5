using System;
using System.Net;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.UploadService.MVC
{
    /// <summary>
    /// Viewing in a browser: when authorization is required, only a signed-in user gets through.
    /// Access is decided per request from the current settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ViewAccessAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var service = context.HttpContext.RequestServices.GetRequiredService<IUploadService>();
            if (!service.Settings.AuthorizationRequired)
                return;
            if (context.HttpContext.User?.Identity is { IsAuthenticated: true })
                return;
            context.Result = new HttpStatusResult(HttpStatusCode.Unauthorized, "(401) Unauthorized") { ContentType = "text/plain" };
        }
    }
}
