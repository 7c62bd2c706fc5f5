/*
 * Runs document saving as a long task. LongSaveDoc asks the inherited Start helper to supply a
 * SaveController and a cancellation token, calls SaveDoc with the same request body, and returns
 * the LongTaskInfo that Start produces.
 */
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Dto.Response;
using Allabex.WebNext.Core.Identifiers;
using Allabex.WebNext.Core.ServicesLong;
using Allabex.WebNext.GZ.Service.Long;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using ControllerValidations = Allabex.WebNext.GZ.Validations.Validations;
namespace Allabex.WebNext.GZ.Controllers
{
    public class GzLongDocumentController : GzLongTaskController
    {
        public GzLongDocumentController(LongService longService,
ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
: base(longService, loggerFactory, userSessionAccessor)
        {
        }
        public async Task<LongTaskInfo> LongSaveDoc([FromBody] SaveDocumentRequestDto requestDto)
        {
            // requestDto is captured by the lambda so SaveDoc receives the original body. The
            // token comes from Start, not from this request, and the last argument labels the
            // operation.
            var longTaskInfo = await Start<SaveController, ActionResult<HtmlResult>>(async (saveController, cancellationToken) =>
            {
                return await saveController.SaveDoc(requestDto, cancellationToken);
            }, "Сохранение данных документа");
            return longTaskInfo;
        }
    }
}
