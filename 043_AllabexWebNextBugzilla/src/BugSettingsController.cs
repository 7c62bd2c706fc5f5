/*
 * Asks the Bugzilla service client whether access is granted and wraps the boolean in a DTO. The
 * client is resolved per request from the request's service provider, and when it cannot be
 * obtained the action returns null.
 */
using System;
using System.Threading.Tasks;
using Allabex.BugzillaService.Client;
using Allabex.WebNext.Bugzilla.Dto;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Bugzilla;

public class BugSettingsController : BaseController<BugSettingsController>
{
    public BugSettingsController(IUserSessionAccessor userSessionAccessor, ILoggerFactory loggerFactory)
        : base(loggerFactory, userSessionAccessor) { }
    
    public async Task<CheckAccessDto?> CheckAccess()
    {
        HttpBugzillaServiceClient? bugzillaServiceClient;
        try
        {
            // GetService yields null for an unregistered type, and a failure while building the
            // client is caught below, so both cases end as null.
            bugzillaServiceClient = (HttpBugzillaServiceClient?) HttpContext.RequestServices
                .GetService(typeof(HttpBugzillaServiceClient));
        }
        catch (Exception e)
        {
            Logger.LogInformation("Ошибка инициализации сервиса багзиллы "+e.Message);
            bugzillaServiceClient = null;
        }

        // Null here means the service is unavailable, which differs from a DTO with hasAccess
        // false.
        if (bugzillaServiceClient is null) return null;

        var result = await bugzillaServiceClient.CheckAccess();
        return new CheckAccessDto()
        {
            hasAccess = result
        };
    }
}
