using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.FileArchive.Dto;
using Allabex.WebNext.FileArchive.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.FileArchive.Controllers;

/// <summary>
/// Контроллер карточек и файлов
/// </summary>
public class VoucherController : BaseController
{
    /// <summary>
    /// Сервис для работы с карточками и файлами
    /// </summary>
    private readonly IVoucherService voucherService;

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="deps">Зависимости базового контроллера</param>
    /// <param name="voucherService">Сервис для работы с карточками и файлами</param>
    public VoucherController(BaseControllerDeps deps, IVoucherService voucherService) : base(deps)
    {
        this.voucherService = voucherService;
    }

    /// <summary> Подготовка карточек и файлов из документов </summary>
    /// <param name="requestDto">Данные для запроса</param>
    /// <param name="cancellationToken">Токен отмены операции</param>
    public async Task<object> PrepareFilesAndCardsFromDocuments(
        [FromBody] PrepareFilesAndCardsFromDocumentsRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        try
        {
            return await voucherService.PrepareFilesAndCardsFromDocumentsAsync(requestDto, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            var result = new TaskArgumentsDto
            {
                IsError = true,
                Message = LocalizableResources.VoucherController_Ошибка_при_подготовке_карточек_из_документов
            };

            return result;
        }
    }

    /// <summary> Подготовка карточек и файлов из отчетов </summary>
    /// <param name="requestDto">Данные для запроса</param>
    /// <param name="cancellationToken">Токен отмены операции</param>
    public async Task<object> PrepareFilesAndCardsFromReports(
        [FromBody] PrepareFilesAndCardsFromReportsRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        try
        {
            return await voucherService.PrepareFilesAndCardsFromReportsAsync(requestDto, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            var result = new TaskArgumentsDto
            {
                IsError = true,
                Message = LocalizableResources.VoucherController_Ошибка_при_подготовке_карточек_из_отчетов
            };

            return result;
        }
    }

    /// <summary> Подготовка карточек и файлов из внутреннего просмоторщика </summary>
    /// <param name="requestDto">Данные для запроса</param>
    /// <param name="cancellationToken">Токен отмены операции</param>
    public async Task<object> PrepareFilesAndCardsFromViewer(
        [FromBody] PrepareFilesAndCardsFromViewerRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        try
        {
            return await voucherService.PrepareFilesAndCardsFromViewerAsync(requestDto, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            var result = new TaskArgumentsDto
            {
                IsError = true,
                Message = LocalizableResources.VoucherController_Ошибка_при_подготовке_карточек_из_внутреннего_просмоторщика
            };

            return result;
        }
    }

    /// <summary> Пакетная подготовка карточек и файлов</summary>
    /// <param name="requestDto">Данные для запроса</param>
    /// <param name="cancellationToken">Токен отмены операции</param>
    public async Task<object> PackPrepareFilesAndCards(
        [FromBody] PackPrepareFilesAndCardsRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        try
        {
            // Batch preparation reports progress through SignalR_Progress, so the client can
            // follow a long run.
            return await voucherService.PackPrepareFilesAndCardsAsync(requestDto, SignalR_Progress,cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Unlike the other endpoints, a batch failure is rethrown as a SoftException with a
            // localized message instead of an error result; the original exception only reaches
            // the log.
            Logger.LogError(ex, ex.Message);
            throw new SoftException(LocalizableResources.VoucherController_Ошибка_при_пакетной_подготовке_карточек, " ");
        }
    }
}
