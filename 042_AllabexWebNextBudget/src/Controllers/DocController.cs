/*
 * Saves a document number by passing the request's object code and values to the change-doc-number
 * adapter through the injected proxy, returning its QueryResult as is. The controller derives from
 * the adapter base controller for the same adapter type, but makes the call through its own proxy
 * field. Past the model-state check there is no error handling, so proxy or adapter exceptions
 * propagate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers;

/// <summary>
///     Контроллер для работы с документами
/// </summary>
public class DocController : BaseAdapterController<ChangeDocNumberAdapter>
{
    private readonly IProxy<ChangeDocNumberAdapter> _changeDocNumberProxy;

    /// <summary>
    ///     Конструктор
    /// </summary>
    /// <param name="deps">Зависимости контроллера</param>
    /// <param name="changeDocNumberProxy">Прокси для работы c ChangeDocNumberAdapter</param>
    public DocController(AdapterControllerDeps<ChangeDocNumberAdapter> deps,
        IProxy<ChangeDocNumberAdapter> changeDocNumberProxy) : base(deps) => _changeDocNumberProxy = changeDocNumberProxy;

    /// <summary>
    ///     Сохранить номер документа
    /// </summary>
    /// <param name="requestDto">ДТО запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>QueryResult</returns>
    public async Task<ActionResult<QueryResult>> SaveDocNumber([FromBody] SaveDocNumberRequestDto requestDto,
        CancellationToken cancellationToken = default)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var result =
            await _changeDocNumberProxy.ExecuteAsync(a => a.SaveDocNumberAsync(requestDto.objectCode, requestDto.values, cancellationToken), cancellationToken);

        // ActionResult<QueryResult> converts implicitly from QueryResult, so the adapter's result
        // becomes the response value without wrapping.
        return result;
    }
}
