using Allabex.Core.Data;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Error;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Controllers.Core;

/// <summary>
/// Base of the web core's controllers: the request's user session, a logger named after the
/// controller and the common error answers.
/// </summary>
public abstract class BaseController : Controller
{
    private readonly BaseControllerDeps m_deps;

    protected BaseController(BaseControllerDeps deps)
    {
        m_deps = deps;
        Logger = deps.LoggerFactory.CreateLogger(GetType());
    }

    protected ILogger Logger { get; }

    /// <summary>
    /// Session of the user behind the request. Setting it makes the request act for that session.
    /// </summary>
    protected UserSession UserSession
    {
        get => m_deps.UserSessionAccessor.UserSession;
        set => m_deps.UserSessionAccessor.UserSession = value;
    }

    /// <summary>
    /// Data source of the request's session.
    /// </summary>
    protected DataSource DataSource => UserSession?.DataSource;

    /// <summary>
    /// Client id the request carries in its sign-in.
    /// </summary>
    protected string ClientId => UserSessionAccessor.GetClientId(HttpContext);

    /// <summary>
    /// Answers an invalid request with 400 and the model state errors.
    /// </summary>
    protected ActionResult ModelStateError()
    {
        return BadRequest(ModelState);
    }

    /// <summary>
    /// Logs the error and builds its report for the client.
    /// </summary>
    protected Task<ErrorInformation> CreateAndLogError(Exception exception, string message, string recommendation = "")
    {
        Logger.LogError(exception, message);
        return Task.FromResult(ErrorInformation.FromException(exception, message, recommendation));
    }

    /// <summary>
    /// Files posted with the request; null when the request is not a form or its form cannot be read.
    /// </summary>
    protected IFormFileCollection TryGetFilesFromRequest()
    {
        try
        {
            return Request.HasFormContentType ? Request.Form.Files : null;
        }
        catch (Exception ex) when (ex is InvalidDataException or IOException)
        {
            Logger.LogWarning(ex, "Файлы запроса не прочитаны");
            return null;
        }
    }
}
