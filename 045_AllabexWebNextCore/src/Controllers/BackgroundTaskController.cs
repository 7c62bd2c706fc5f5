/*
 * Aborts a background task identified by session id. The module's own task registry is tried first
 * and the core registry second, and the action reports success whether or not a task was found.
 */
using Allabex.Core.Exceptions;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Models.BackgroundTask;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Threading;

namespace Allabex.WebNext.Core.Controllers;

public class BackgroundTaskController : BaseController
{
    public BackgroundTaskController(
        ILoggerFactory loggerFactory,
        IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
    {

    }

    public ActionResult<BackgroundTaskAbortResponseDto> AbortBackgroundTask(string sessionId, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var bgTask = BackgroundTaskProvider.GetBackgroundTask<Models.BackgroundTask.BackgroundTask>(sessionId, UserSession);
        // Only one registry is asked to abort, because the second lookup happens only when the
        // first returns null. A null result from the second lookup is ignored.
        if (bgTask != null)
        {
            bgTask.Abort(cancellationToken);
        }
        else
        {
            // The exchange's loads (047) run in the modules' core's (088) registry.
            Allabex.Core.WebNext.Models.BackgroundTask.BackgroundTaskProvider.GetBackgroundTask(sessionId, UserSession)?.Abort(cancellationToken);
        }

        // success is true even when neither registry held the task, so the caller cannot tell a
        // missing task from an aborted one.
        return new BackgroundTaskAbortResponseDto()
        {
            success = true
        };
    }
}
