/*
 * Resolves a document template's name from a link by running the template-edit adapter through the
 * base controller's adapter proxy. The adapter result is read as a StringResult and its Value is
 * returned. Any exception is logged and replaced by a SoftException with a localized message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Budget.Controllers;

/// <summary>
///     Контроллер для работы с шаблонами справочника документов
/// </summary>
public class DocumentTemplateEditController : BaseAdapterController<DocumentTemplateEditAdapter>
{
    /// <summary>
    ///     Конструктор
    /// </summary>
    /// <param name="deps">Зависимости контроллера</param>
    public DocumentTemplateEditController(AdapterControllerDeps<DocumentTemplateEditAdapter> deps)
        : base(deps)
    {
    }

    /// <summary>
    ///     Получить наименование шаблона документа по гиперссылке
    /// </summary>
    /// <param name="requestDto">Дто запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task<ActionResult<string>> GetDocumentTemplateName([FromBody] GetDocumentTemplateNameRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        try
        {
            var result = await AdapterProxy.ExecuteAsync(a => a.GetDocumentTemplateNameAsync(requestDto.Link, cancellationToken), cancellationToken).ConfigureAwait(false);

            // If the result is null or not a StringResult, the cast yields null, so the response
            // value is null rather than an error.
            return (result as StringResult)?.Value;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);

            // The original exception survives only in the log above; the caller sees just the
            // localized text.
            throw new SoftException(LocalizableResources.DocumentTemplateEditController_Ошибка_при_получении_наименования_шаблона);
        }
    }
}
