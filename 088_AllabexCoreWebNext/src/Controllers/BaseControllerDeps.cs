using Allabex.Core.WebNext.Models.Core;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Controllers;

/// <summary>
/// What every controller of the web core needs, resolved per request.
/// </summary>
public class BaseControllerDeps
{
    public BaseControllerDeps(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
    {
        LoggerFactory = loggerFactory;
        UserSessionAccessor = userSessionAccessor;
    }

    public ILoggerFactory LoggerFactory { get; }

    public IUserSessionAccessor UserSessionAccessor { get; }
}
