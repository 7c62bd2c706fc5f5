/*
 * Provides a single POST endpoint at the controller's route plus OpenFile. It forwards the request
 * body to PrintWorkerProvider and returns that provider's result. The controller itself does no
 * validation or transformation.
 */
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Reports.Dto.PrintWorker;
using Allabex.WebNext.Reports.Providers;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Reports.Controllers;

#region Аннотации

/// <summary>
/// Контроллер работает с одним файлом.
/// </summary>
[ApiController]
[Route("[controller]")]
#endregion
public class PrintWorkerController : BaseController
{
    #region Зависимости

    private readonly PrintWorkerProvider _printWorkerProvider;

    #endregion

    public PrintWorkerController(BaseControllerDeps deps, PrintWorkerProvider printWorkerProvider) : base(deps)
    {
        _printWorkerProvider = printWorkerProvider;
    }

    /// <summary>
    /// Метод открывает файл по переданным параметрам.
    /// </summary>
    [HttpPost($"{nameof(OpenFile)}")]
    public async Task<ActionResult<OpenFileResult>> OpenFile([FromBody] OpenFileRequestDto openFileRequestDto, CancellationToken cancellationToken)
    {
        // With [ApiController], an invalid body gets an automatic 400 response before this runs,
        // so no ModelState check is needed here.
        var result = await _printWorkerProvider.OpenFileAsync(openFileRequestDto, cancellationToken);
        return result;
    }
}
