/*
 * Exposes cancel and polling actions over an injected LongService and gives subclasses a Start
 * helper for background work. Start and Polling both pass the current ClientId to the service, so
 * a task is looked up by its id together with the client that started it.
 */
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Services.Long;
using Allabex.WebNext.GZ.Service.Long;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.GZ.Controllers;

public class GzLongTaskController : BaseController
{
    private readonly LongService longService;

    public GzLongTaskController(LongService longService, BaseControllerDeps deps) : base(deps: deps)
    {
        this.longService = longService;
    }

    public void Cancel(string id)
    {
        longService.Cancel(id);
    }

    /// <summary>
    /// Gives one of three responses: 404 with a message when the service finds no task, 400 with
    /// the stored error info, otherwise the task result as JSON.
    /// </summary>
    public async Task<IActionResult> Polling(string id)
    {
        LongTaskInfo? longTaskInfo = await longService.GetLongTaskWithCleanupAsync(id, ClientId);
        if (longTaskInfo == null)
        {
            return NotFound(new
            {
                message = $"Отсутствуют данные по задаче с id '{id}'"
            });
        }
        if (longTaskInfo.ErrorInfo != null)
        {
            return BadRequest(longTaskInfo.ErrorInfo);
        }
        return Json(longTaskInfo.Result);
    }

    /// <summary>
    /// taskFactory takes a T and a cancellation token, in the way Task.Run takes its delegate; the
    /// returned LongTaskInfo describes the started task.
    /// </summary>
    protected LongTaskInfo Start<T, TResult>(Func<T, CancellationToken, Task<TResult>> taskFactory) // taskFactory by analogy with task.Run()
    {
        return longService.Start(taskFactory, ClientId);
    }
}
