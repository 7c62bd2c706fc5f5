/*
 * Exposes the budget dispense endpoints as thin wrappers over the injected dispense provider,
 * which does all loading, editing, breakdown, save preparation and cache clearing. Every endpoint
 * that takes a request body checks model state first and returns the model-state error without
 * calling the provider when binding or validation failed. Provider exceptions are logged and then
 * handled per endpoint. GetOpenData rethrows a SoftException, EditToDispenseTable answers
 * BadRequest and ClearCache lets them propagate. The rest wrap the exception message in an error
 * response. Most endpoints also turn a null or empty provider result into a localized error
 * instead of reporting success.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Core.WebNext.Models;
using Allabex.WebNext.Budget.Controllers.Dto;
using Allabex.WebNext.Budget.Providers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Budget.Controllers;

/// <summary>
///     Класс описывает методы контроллера распределения бюджета
/// </summary>
public class DispenseController : BaseController
{
    /// <summary>
    /// The only field this class declares, and the target of every endpoint's call, so each request
    /// is handled by one provider call.
    /// </summary>
    private readonly IDispenseProvider _dispenseProvider;

    /// <summary>
    ///     Конструктор контроллера
    /// </summary>
    /// <param name="deps">Зависимости контроллера</param>
    public DispenseController(BaseControllerDeps deps,
        IDispenseProvider dispenseProvider)
        : base(deps)
    {
        _dispenseProvider = dispenseProvider;
    }

    /// <summary>
    ///     Получение данных для открытия страницы распределения бюджета
    /// </summary>
    /// <param name="requestDto">Запрос</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Данные для распределения бюджета</returns>
    public async Task<ActionResult<GetOpenResultDto>> GetOpenData([FromBody] DocumentEditRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        // Runs before any provider call, so a request that failed binding or validation never
        // reaches the dispense provider; the same guard opens each body-bound endpoint below.
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            // ConfigureAwait(false) means the code after this await does not resume on the
            // captured context; every provider call here except the one in ClearCache is awaited
            // this way.
            var result = await _dispenseProvider.GetDataAsync(requestDto, cancellationToken).ConfigureAwait(false);

            // A result with a null or empty DispenseKey is rejected just like a null result.
            if (result is null || string.IsNullOrEmpty(result.DispenseKey))
            {
                // This SoftException is thrown inside the try, so the catch below intercepts it,
                // logs it and replaces it with a new SoftException carrying the same text.
                throw new SoftException("Ошибка при получении данных распределения");
            }

            return result;
        }
        catch (Exception e)
        {
            // Both provider failures and the check above are logged with their own message, while
            // the caller only ever sees the generic SoftException text.
            Logger.LogError(e, e.Message);
            throw new SoftException("Ошибка при получении данных распределения");
        }
    }

    /// <summary>
    ///     Получение данных для таблицы
    /// </summary>
    /// <param name="requestDto">Запрос</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Данные для таблицы</returns>
    public async Task<ActionResult<LoadTableResponseDto>> LoadData([FromBody] DispenseLoadDataRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.LoadDataAsync(requestDto, cancellationToken).ConfigureAwait(false);

            // A null table is treated as nothing loaded and becomes an error with a localized
            // message, while any non-null table, even one with no rows, is reported as success.
            return loadData is null
                ? ProxyStoreResponse<DataTable, string, LoadTableResponseDto>.CreateErrorResponse(
                    LocalizableResources.DispenseController_LoadData_Не_удалось_подгрузить_данные)
                : ProxyStoreResponse<DataTable, string, LoadTableResponseDto>.CreateSuccessResponse(loadData);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            // The exception is not rethrown: the client receives an error response whose text is
            // the exception message.
            return ProxyStoreResponse<DataTable, string, LoadTableResponseDto>.CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Получение активного варианта распределения
    /// </summary>
    /// <param name="requestDto">Дто запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Активный вариант</returns>
    public async Task<ActionResult<LoadDataResponseDto>> LoadDispense([FromBody] DispenseLoadRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.LoadDispenseAsync(requestDto, cancellationToken).ConfigureAwait(false);

            // Whatever the provider returns is wrapped directly as a success response; only an
            // exception produces an error response here.
            return
                ProxyStoreResponse<LoadDataDto, string, LoadDataResponseDto>.CreateSuccessResponse(loadData);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return ProxyStoreResponse<LoadDataDto, string, LoadDataResponseDto>.CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Получение схемы для распределения
    /// </summary>
    /// <param name="requestDto">Дто запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Схема разбивки</returns>
    public async Task<ActionResult<LoadSplitSchemaResponseDto>> LoadSplitSchema(
        [FromBody] DispenseLoadSplitSchemaRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.LoadSplitSchemaAsync(requestDto, cancellationToken).ConfigureAwait(false);

            // Success needs both Settings and EditSchema, and the null-conditional also covers a
            // null result; for example a result with Settings set but EditSchema null gets the
            // localized schema error.
            return (loadData?.Settings is not null && loadData.EditSchema is not null)
                ? ProxyStoreResponse<SchemasEditDto, string, LoadSplitSchemaResponseDto>.CreateSuccessResponse(loadData)
                : ProxyStoreResponse<SchemasEditDto, string, LoadSplitSchemaResponseDto>.
                    CreateErrorResponse(
                        LocalizableResources.DispenseController_LoadSplitSchema_Не_удалось_получить_схему);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return ProxyStoreResponse<SchemasEditDto, string, LoadSplitSchemaResponseDto>.CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Записать изменения в таблицу DISPENSE
    /// </summary>
    /// <param name="requestDto">ДТО запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    public async Task<ActionResult> EditToDispenseTable([FromBody] EditToDispenseRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            // Any value the provider returns is not used; completing without an exception is what
            // yields Ok.
            await _dispenseProvider.EditToDispenseTableAsync(requestDto, cancellationToken).ConfigureAwait(false);

            return Ok();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            // BadRequest carries no body, so here the exception message reaches only the log,
            // whereas the other endpoints return it to the client.
            return BadRequest();
        }
    }

    /// <summary>
    ///     Записать изменения в таблицу DISPENSED_CORR
    /// </summary>
    /// <param name="requestDto">ДТО запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    public async Task<ActionResult<EditDispenseTableResponseDto>> EditDispensedCorrTable(
        [FromBody] EditDispensedCorrRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.EditDispensedCorrTableAsync(requestDto, cancellationToken).ConfigureAwait(false);

            // A null result or one with zero tables is answered with the localized synchronization
            // error; on success the returned tables are not forwarded, only an empty success
            // response.
            if (loadData is null || loadData.Tables.Count == 0)
            {
                return ProxyStoreResponse<string, EditDispenseTableResponseDto>.
                    CreateErrorResponse(
                        LocalizableResources.DispenseController_EditToDispenseTable_Ошибка_при_синхронизации_данных_с_таблицой_кеша);
            }

            return ProxyStoreResponse<string, EditDispenseTableResponseDto>.CreateSuccessResponse();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return ProxyStoreResponse<string, EditDispenseTableResponseDto>.CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Подгрузить данные для разбивки распределения
    /// </summary>
    /// <param name="requestDto">Дто запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Таблица данных разбивки</returns>
    public async Task<ActionResult<LoadTableResponseDto>> DispenseBreakdownIndicatorLoad(
        [FromBody] DispenseLoadRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.DispenseBreakdownIndicatorLoadAsync(requestDto, cancellationToken).
                ConfigureAwait(false);

            // Same null-to-error mapping as LoadData, with a message of its own for the breakdown
            // table.
            return loadData is null
                ? ProxyStoreResponse<DataTable, string, LoadTableResponseDto>.CreateErrorResponse(
                    LocalizableResources.DispenseController_DispenseBreakdownIndicatorLoad_Не_удалось_загрузить_данные_разбивки)
                : ProxyStoreResponse<DataTable, string, LoadTableResponseDto>.CreateSuccessResponse(loadData);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return ProxyStoreResponse<DataTable, string, LoadTableResponseDto>.CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Сохранение изменений в разбивке
    /// </summary>
    /// <param name="requestDto">Дто запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Статус</returns>
    public async Task<ActionResult<EditDispenseTableResponseDto>> DispenseBreakdownIndicatorSave(
        [FromBody] DispenseBreakdownSaveRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.DispenseBreakdownIndicatorSaveAsync(requestDto, cancellationToken).
                ConfigureAwait(false);

            // Checked like EditDispensedCorrTable and answered with the same localized message, so
            // these two save paths cannot be told apart by their error text.
            if (loadData is null || loadData.Tables.Count == 0)
            {
                return ProxyStoreResponse<string, EditDispenseTableResponseDto>.
                    CreateErrorResponse(
                        LocalizableResources.DispenseController_EditToDispenseTable_Ошибка_при_синхронизации_данных_с_таблицой_кеша);
            }

            return ProxyStoreResponse<string, EditDispenseTableResponseDto>.CreateSuccessResponse();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return ProxyStoreResponse<string, EditDispenseTableResponseDto>.CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Подготовить исходный документ к сохранению
    /// </summary>
    /// <param name="requestDto">Дто запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns>Исходный документ</returns>
    public async Task<ActionResult<LoadOutcomeResponseDto>> PrepareForSave([FromBody] EditToDispenseRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var loadData = await _dispenseProvider.PrepareForSaveAsync(requestDto, cancellationToken).ConfigureAwait(false);

            // Success needs both a result and its Data; a missing Data is answered with the
            // localized message about absent cache data.
            return loadData?.Data is null
                ? ProxyStoreResponse<global::Allabex.Core.DomainObjects.DocumentEditOutcome, string, LoadOutcomeResponseDto>.
                    CreateErrorResponse(LocalizableResources.DispenseProvider_Нет_данных_кеша__Возможно__кеш_был_очищен)
                : ProxyStoreResponse<global::Allabex.Core.DomainObjects.DocumentEditOutcome, string, LoadOutcomeResponseDto>.
                CreateSuccessResponse(loadData);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return ProxyStoreResponse<global::Allabex.Core.DomainObjects.DocumentEditOutcome, string, LoadOutcomeResponseDto>.
                CreateErrorResponse(ex.Message);
        }
    }

    /// <summary>
    ///     Очистить кеш
    /// </summary>
    /// <param name="dispenseKey">Ключ распределения</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task ClearCache(string dispenseKey, CancellationToken cancellationToken)
    {
        // There is no model-state check, try/catch or ConfigureAwait here: dispenseKey arrives as
        // a plain parameter and any provider exception propagates unchanged.
        await _dispenseProvider.ClearCacheAsync(dispenseKey, cancellationToken);
    }
}
