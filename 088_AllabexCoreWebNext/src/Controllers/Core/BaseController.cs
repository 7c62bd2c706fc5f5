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

    /// <summary>
    /// A controller made with the logger factory and the session accessor alone.
    /// </summary>
    protected BaseController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
        : this(new BaseControllerDeps(loggerFactory, userSessionAccessor))
    {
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
    /// Id the client gives its call (header "RequestId"), by which it tells the answers and the
    /// progress of its calls apart; the request's own trace id when the client sends none.
    /// </summary>
    protected string RequestId
    {
        get
        {
            var requestId = HttpContext?.Request.Headers["RequestId"].FirstOrDefault();
            return string.IsNullOrEmpty(requestId) ? HttpContext?.TraceIdentifier : requestId;
        }
    }

    /// <summary>
    /// Answers with the value as JSON.
    /// </summary>
    protected ActionResult ActionResult(object value)
    {
        return Json(value);
    }

    /// <summary>
    /// Answers a call the server declined to carry out: nothing done, nothing to send (204).
    /// </summary>
    protected ActionResult CancelResult()
    {
        return NoContent();
    }

    /// <summary>
    /// Logs the error and answers with its report and status 500.
    /// </summary>
    protected async Task<ActionResult> CreateAndLog500Error(Exception exception)
    {
        var error = await CreateAndLogError(exception, exception.Message).ConfigureAwait(false);
        return StatusCode(StatusCodes.Status500InternalServerError, error);
    }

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
    /// Logs the error and answers with its report as JSON.
    /// </summary>
    protected JsonResult CreateAndLogJsonError(Exception exception, string message, string recommendation = "")
    {
        Logger.LogError(exception, message);
        return Json(ErrorInformation.FromException(exception, message, recommendation));
    }

    /// <summary>
    /// Error reports of the web client.
    /// </summary>
    protected WebErrorHelper WebErrorHelper { get; } = new WebErrorHelper();

    /// <summary>
    /// Progress of a long action of the request, sent to the pages of the request's client over
    /// SignalR (method "Progress"); dropped when the client has no open connection.
    /// </summary>
    protected IProgress<Allabex.Core.Multithreading.ProgressInfo> SignalR_Progress
    {
        get
        {
            var clientId = ClientId;
            return new Progress<Allabex.Core.Multithreading.ProgressInfo>(info =>
                _ = Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(clientId)?.SendCoreAsync("Progress", [info]));
        }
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
