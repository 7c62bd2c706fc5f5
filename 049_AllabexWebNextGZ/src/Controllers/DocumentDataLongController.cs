/*
 * Runs document saving as a long-running task: the request is validated, then passed to the base
 * class's Start, which runs DocumentDataController.SaveData and returns task info rather than the
 * saved result.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.GZ.Service.Long;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.GZ.Controllers
{
    public class DocumentDataLongController : GzLongTaskController
    {
        public DocumentDataLongController(LongService longService, BaseControllerDeps deps) 
            : base(longService, deps)
        {
        }

        public ActionResult<Allabex.Core.WebNext.Services.Long.LongTaskInfo> SaveData([FromBody] SaveDocumentRequestDto requestDto)
        {
            // An invalid request is rejected before any task is started.
            if (!ModelState.IsValid)
                return ModelStateError();
            // The lambda unwraps the ActionResult's Value so the task yields an HtmlResult, and it
            // passes the cancellation token supplied by Start on to SaveData.
            return Start<DocumentDataController, HtmlResult>(async (controller, cancellationToken) =>
                (await controller.SaveData(requestDto, cancellationToken)).Value);
        }
    }
}
