/*
 * Serves POST endpoints that pass relation changes between archive cards, identified by integer
 * ecard links, to the injected FileArchiveModel. Add hands the parent and related link lists to
 * the model in a single call. Delete walks a dictionary of main link to related links and calls
 * the model once per key. Check asks for the parent relations of one card. Each action first
 * returns the model-state error when request binding or validation failed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.FileArchive.DomainModels;
using Allabex.WebNext.FileArchive.Dto;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.FileArchive.Controllers;

public class FileArchiveRelationController : BaseController
{
    /// <summary>
    ///  хранилище
    /// </summary>
    private readonly FileArchiveModel em;

    /// <summary>
    /// Конструктор
    /// </summary>
    public FileArchiveRelationController(BaseControllerDeps deps, FileArchiveModel fileArchiveModel) : base(deps)
    {
        em = fileArchiveModel;
    }

    /// <summary> Создать связи </summary>
    [HttpPost]
    public async Task<ActionResult<HtmlResult>> Add([FromBody] AddRelationRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();
        var res = await em.AddRelationAsync(requestDto.parentEcardLinks, requestDto.relatedEcardLinks,
            cancellationToken);

        // If the model returns null, the action returns a null value instead of throwing.
        return res?.HtmlResult;
    }

    /// <summary> Удаление связей </summary>
    /// <param name="deleteRelationRequestDto">Запрос с данными на удаление</param>
    /// <param name="cancellationToken">Устанавливает срабатывание токена на отмену операции</param>
    [HttpPost]
    public async Task<ActionResult<SaveResult>> Delete(
        [FromBody] DeleteRelationRequestDto deleteRelationRequestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        try
        {
            // Keys are processed one at a time, and each delete is awaited before the next starts.
            // For {5: [7, 8], 6: [9]} the model is called twice, first with 5 and then with 6.
            foreach (var mainLink in deleteRelationRequestDto.relationDictionary.Keys)
            {
                await em.DeleteRelationAsync(mainLink, deleteRelationRequestDto.relationDictionary[mainLink],
                    cancellationToken);
            }

            return new SaveResult();
        }
        catch (Exception ex)
        {
            // Any failure stops the loop, so relations for earlier keys stay deleted and later
            // keys are not attempted. The error is logged and returned inside a SaveResult instead
            // of being thrown.
            await WebErrorHelper.LogError(Logger, UserSession, ex, "Ошибка удаления связей", "");
            return new SaveResult(true, "Ошибка удаления связей");
        }
    }

    /// <summary> Проверка текушей карточки </summary>
    /// <param name="requestDto">Данные запроса</param>
    /// <param name="cancellationToken">Устанавливает срабатывание токена на отмену операции</param>
    [HttpPost]
    public async Task<ActionResult<HtmlResult>> Check([FromBody] EcardRequestDto requestDto,
        CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        // Должны вернуться файлы для родителей текущего файла
        var res = await em.CheckParentRelationAsync(
            new List<int>
            {
                requestDto.ecardLink,
            }, cancellationToken);

        return res.HtmlResult;
    }
}
