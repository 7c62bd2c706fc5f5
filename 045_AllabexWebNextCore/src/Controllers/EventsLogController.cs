using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers;

/// <summary>
/// Контроллер для модуля "Журнал событий"
/// </summary>
/// <remarks>
/// Создает экземпляр <see cref="EventsLogController"/>
/// </remarks> 
/// <param name="adapterProxy">Прокси доступа к серверу адаптеров</param>
/// <param name="loggerFactory">Фабрика компонентов ведения протокола работы</param>
/// <param name="userSessionAccessor">Обработчик информации о текущей пользовательской сессии</param>
public class EventsLogController(IProxy<EventsLogAdapter> adapterProxy, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : BaseController<EventsLogAdapter>(adapterProxy, loggerFactory, userSessionAccessor)
{
    /// <summary>
    /// Формирование документа с информацией об объекте, который вызывает событие
    /// </summary>
    /// <param name="requestDto">Запрос с параметрами</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task<object> DetailDocumentEvents([FromBody] EventsLogDetailDocRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        // Invalid model state returns before the adapter is called, so the adapter never sees a
        // request that failed binding or validation.
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        // Command arguments are built only after validation passes, so a rejected request creates
        // none.
        var args = CreateCommandArguments();
        // The same cancellation token goes both to the proxy call and to the adapter method, so
        // aborting the request can stop either stage.
        return await AdapterProxy.ExecuteAsync(a => a.DetailDocumentEventsAsync(args, requestDto.objCode, requestDto.link, requestDto.eventsObject, requestDto.eventsProp, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// Формирование документа: протокол события или группового события
    /// </summary>
    /// <param name="requestDto">Запрос с параметрами</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task<ActionResult<HtmlResult>> DetailEvents([FromBody] ObjCodeLinkRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        if (!ModelState.IsValid)
        {
            // ModelStateError is returned through the ActionResult<HtmlResult> wrapper, so this
            // action can return either the error result or the HTML result.
            return ModelStateError();
        }

        var objCode = requestDto.objCode;
        var link = requestDto.link;
        var obj = requestDto.value;
        // The adapter receives a list holding one link path: with no value it is just the link;
        // with a value the value comes first, then the link. Example: value "A", link "B" gives
        // [["A", "B"]].
        var linkList = new List<string[]> { obj == null ? [link] : [obj, link] };
        var arguments = CreateCommandArguments();
        return await AdapterProxy.ExecuteAsync(a => a.DetailEventsAsync(arguments, objCode, linkList, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// Формирование миникарточки сервисного события
    /// </summary>
    /// <param name="requestDto">Запрос с параметрами</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task<object> DetailEventProtocol([FromBody] ObjCodeLinkRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var arguments = CreateCommandArguments();
        // Only the link is passed here; objCode and value in the same request type are not read by
        // this action.
        return await AdapterProxy.ExecuteAsync(a => a.DetailServiceEventProtocolAsync(arguments, requestDto.link, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// Формирование отчета по событиям обработки документов за период
    /// </summary>
    /// <param name="requestDto">Запрос с параметрами</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task<object> DetailEODEvents([FromBody] EventsLogEodEventsRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var arguments = CreateCommandArguments();
        // Arguments go to the adapter in a fixed order: search type, link, object code, then the
        // period bounds and keyword.
        return await AdapterProxy.ExecuteAsync(a => a.DetailEventsEodAsync(arguments,
            requestDto.searchType,
            requestDto.link,
            requestDto.objCode,
            requestDto.beginDate,
            requestDto.endDate,
            requestDto.keyword,
            cancellationToken), cancellationToken);
    }
}
