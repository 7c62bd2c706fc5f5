/*
 * Exposes the print template manager over HTTP. Each action hands its work to the template manager
 * provider and turns the outcome into a ProxyStoreResponse success or error envelope. Most actions
 * reject an invalid model before doing any work. Most exceptions are logged and replaced with a
 * fixed error message, although some SoftException or FileNotFoundException messages reach the
 * client as they are. The only state shared between actions is the backup workbook: DataBackUp
 * puts it into session storage under ClientId and BACKUP_KEY, and DataUnBackUp reads it back from
 * there, so a restore relies on an earlier backup by the same client.
 */
using System.Threading;

using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Dto.TemplateManager;
using Allabex.WebNext.Reports.Providers;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

using MKS.Spreadsheet;

namespace Allabex.WebNext.Reports.Controllers
{
    /// <summary>
    /// Контроллер работы с Менеджером печати
    /// </summary>
    public class TemplateManagerController : BaseController
    {
        /// <summary>
        /// Does all the template work; the controller only validates input, calls it and shapes the
        /// response.
        /// </summary>
        private readonly ITemplateManagerProvider templateManagerProvider;
        /// <summary>
        /// Keeps the backup workbook between the DataBackUp and DataUnBackUp requests, scoped by
        /// ClientId.
        /// </summary>
        private readonly ISessionStorage sessionStorage;
        /// <summary>
        /// The key is constant, so each client addresses exactly one backup slot in session
        /// storage.
        /// </summary>
        private const string BACKUP_KEY = "DataBackUpSessionKey";

        public TemplateManagerController(
            BaseControllerDeps deps, ITemplateManagerProvider templateManagerProvider, ISessionStorage sessionStorage)
            : base(deps)
        {
            // Both dependencies come from the constructor and are never reassigned, so every
            // action uses the same provider and storage instances.
            this.templateManagerProvider = templateManagerProvider;
            this.sessionStorage = sessionStorage;
        }

        /// <summary>
        /// Проверка доступности шаблона
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public ActionResult<StringResponseDto> CheckTemplate([FromBody] TmRequestDto requestDto)
        {
            // An invalid body returns the model-state error before the provider is called, so the
            // provider never sees a request that failed binding validation.
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The provider returns a flag together with the text to show. When the flag is
                // set, the text goes back in an error response. Otherwise the text goes back in a
                // success response.
                var (hasError, message) = this.templateManagerProvider.CheckTemplate(requestDto.TemplateId);

                return hasError ?
                    ProxyStoreResponse<string, string, StringResponseDto>.CreateErrorResponse(message): 
                    ProxyStoreResponse<string, string, StringResponseDto>.CreateSuccessResponse(message);
            }
            catch (Exception e)
            {
                // The full exception goes only to the log; the client sees just the fixed text
                // below.
                Logger.LogError(e, e.Message);

                return ProxyStoreResponse<string, string, StringResponseDto>.CreateErrorResponse("Ошибка при проверке доступности шаблона");
            }
        }

        /// <summary>
        /// Бэкап данных
        /// </summary>
        public async Task<ActionResult<BackUpResponseDto>> DataBackUp([FromBody] TmDataBackUpRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The using declaration disposes the workbook when the method exits, which happens
                // after the awaited PutAsync below has finished, so the put runs against a live
                // workbook.
                using var workbook = this.templateManagerProvider.DataBackUp(requestDto.Address, requestDto.Book);

                // The cancellation token is passed on, so an aborted request can stop the write;
                // the workbook is stored under this client's id and the fixed backup key.
                await sessionStorage.PutAsync(ClientId, BACKUP_KEY, workbook, cancellationToken).ConfigureAwait(false);

                // A successful backup carries no payload; the client only learns that the workbook
                // was stored.
                return ProxyStoreResponse<string, BackUpResponseDto>.CreateSuccessResponse();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return ProxyStoreResponse<string, BackUpResponseDto>.CreateErrorResponse("Ошибка при сохранении");
            }
        }

        /// <summary>
        /// Откат данных
        /// </summary>
        public async Task<ActionResult<BackUpResponseDto>> DataUnBackUp([FromBody] TmDataBackUpRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Uses the same request type as DataBackUp, so the address and book sent here should
            // match the ones that were backed up.
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // Reads the workbook that DataBackUp stored for the same client and key.
                var backUpWorkbook = await sessionStorage.GetAsync<Workbook>(ClientId, BACKUP_KEY, cancellationToken).ConfigureAwait(false);

                // The provider reports success as a bool, so a failed restore and a thrown
                // exception give the client two different error texts.
                var result = this.templateManagerProvider.DataUnBackUp(backUpWorkbook, requestDto.Address, requestDto.Book);

                return result 
                    ? ProxyStoreResponse<string, BackUpResponseDto>.CreateSuccessResponse()
                    : ProxyStoreResponse<string, BackUpResponseDto>.CreateErrorResponse("Не удалось восстановить ячейки");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return ProxyStoreResponse<string, BackUpResponseDto>.CreateErrorResponse("Ошибка при восстановлении ячеек");
            }
        }

        /// <summary>
        /// Удалить шаблон (-ы)
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<DeleteTemplateResponseDto>> DeleteTemplate([FromBody] TmDeleteRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Delete, download, render and similar actions follow one shape: validate, call the
            // provider, then map a null result to "could not get data" or the result to success.
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // All templates in the request go to the provider in one call.
                var templateDtos = await this.templateManagerProvider.DeleteTemplateAsync(requestDto.Templates, cancellationToken).ConfigureAwait(false);
                // The result is judged by its Outcome property, not by the object itself: a null
                // Outcome is reported as a failure to get data.
                return templateDtos.Outcome is null 
                    ? ProxyStoreResponse<DeleteTemplateDto, string, DeleteTemplateResponseDto>.CreateErrorResponse("Не удалось получить данные") 
                    : ProxyStoreResponse<DeleteTemplateDto, string, DeleteTemplateResponseDto>.CreateSuccessResponse(templateDtos);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<DeleteTemplateDto, string, DeleteTemplateResponseDto>.CreateErrorResponse("Ошибка при удалении шаблона (-ов)");
            }
        }

        /// <summary>
        /// Скачать шаблон
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<ImportResponseDto>> DownloadTemplate([FromBody] TmDownloadRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The whole request DTO goes to the provider, which decides which fields it needs.
                var templateShablonDto = await templateManagerProvider.DownloadTemplateAsync(requestDto, cancellationToken).ConfigureAwait(false);
                return templateShablonDto is null 
                    ? ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse("Не удалось получить данные") 
                    : ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateSuccessResponse(templateShablonDto);
            }
            catch (FileNotFoundException ex)
            {
                // A missing file is an expected case, so its message goes back to the client
                // unchanged and is not logged.
                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse(ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and replaced with the generic download error.
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse("Ошибка при скачивании шаблона");
            }
        }

        /// <summary>
        /// Импорт шаблона
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        [HttpPost]
        public async Task<ActionResult<ImportResponseDto>> Import([FromForm] TmImportRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            // The uploaded file is read from the raw form, not from the bound DTO, so an empty
            // file collection is checked here and answered with the localized upload error before
            // the provider is called.
            if (this.HttpContext.Request.Form.Files.Count is 0)
                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse(LocalizableResources.TemplateManagerController_Import_Ошибка_загрузки_файла);

            try
            {
                var files = this.HttpContext.Request.Form.Files;
                // Only the first file is passed on; any further files in the same form are
                // ignored.
                var file = files[0];

                var templateShablonDto = await this.templateManagerProvider.ImportAsync(requestDto, file, cancellationToken).ConfigureAwait(false);
                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateSuccessResponse(templateShablonDto);
            }
            catch (SoftException ex)
            {
                // A SoftException carries a message meant for the user, so it is returned as is
                // and not logged.
                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse("Ошибка при импорте шаблона");
            }
        }

        /// <summary>
        /// Запросить список трансферов
        /// </summary>
        public async Task<LoadOutcomeResponseDto> LoadOutcome(CancellationToken cancellationToken)
        {
            // There is no body, so this action skips the model-state check; it also returns the
            // response DTO directly rather than an ActionResult.
            try
            {
                var model = await this.templateManagerProvider.LoadOutcomeAsync(cancellationToken).ConfigureAwait(false);
                // The null-conditional covers both a null model and a null Outcome, and both
                // become the same error; on success only Outcome is sent, not the whole model.
                return model?.Outcome is null 
                    ? ProxyStoreResponse<TemplateManagerOutcome, string, LoadOutcomeResponseDto>.CreateErrorResponse("Не удалось получить данные") 
                    : ProxyStoreResponse<TemplateManagerOutcome, string, LoadOutcomeResponseDto>.CreateSuccessResponse(model.Outcome);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<TemplateManagerOutcome, string, LoadOutcomeResponseDto>.CreateErrorResponse("Ошибка при получении списка шаблонов");
            }
        }

        /// <summary>
        /// Создать альтернативный шаблон печати для текущего клиента
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<StringResponseDto>> ListAlternative([FromBody] TmListAlternativeRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The provider returns the address of the new alternative template, and that
                // string becomes the success payload.
                var printTemplateAddress = await this.templateManagerProvider.ListAlternativeAsync(requestDto, cancellationToken).ConfigureAwait(false);

                return ProxyStoreResponse<string, string, StringResponseDto>.CreateSuccessResponse(printTemplateAddress);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<string, string, StringResponseDto>.CreateErrorResponse("Ошибка при создании альтернативного шаблона печати");
            }
        }

        /// <summary>
        /// Открыть на редактирование шаблона, загруженного пользователем
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<ImportResponseDto>> OpenUpload([FromBody] TmOpenUploadRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            try
            {
                // Invalid file-name characters are replaced in both the name and the directory
                // before they reach the provider, so neither value is passed on raw.
                var name = UtilsFile.ReplaceInvalidCharacters(requestDto.Name);
                var dir = UtilsFile.ReplaceInvalidCharacters(requestDto.Dir);
                var templateShablonDto = await this.templateManagerProvider.OpenUploadAsync(name, dir, cancellationToken).ConfigureAwait(false);
                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateSuccessResponse(templateShablonDto);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse("Ошибка при открытии шаблона");
            }
        }

        /// <summary>
        /// Перезаписать настройки
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public ActionResult<RefreshNastrResponseDto> RefreshNastr([FromBody] TmRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The provider call is synchronous but still gets the cancellation token.
                var templateConvertDto = templateManagerProvider.RefreshNastr(requestDto.TemplateId, cancellationToken);

                // A null result yields a bare 400 BadRequest rather than an error envelope, so the
                // client gets no message in that case.
                return templateConvertDto is null 
                    ? BadRequest() 
                    : ProxyStoreResponse<TemplateConvertDto, string, RefreshNastrResponseDto>.CreateSuccessResponse(templateConvertDto);
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);

                return ProxyStoreResponse<TemplateConvertDto, string, RefreshNastrResponseDto>.CreateErrorResponse("Ошибка при получении данных шаблона");
            }
        }

        /// <summary>
        /// Визуализировать шаблон
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<ImportResponseDto>> RenderTemplate([FromBody] TmRenderRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                var templateShablonDto = await this.templateManagerProvider.RenderTemplateAsync(requestDto, cancellationToken).ConfigureAwait(false);
                return templateShablonDto is null 
                    ? ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse("Не удалось получить данные") 
                    : ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateSuccessResponse(templateShablonDto);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>.CreateErrorResponse("Ошибка при отрисовке шаблона");
            }
        }

        /// <summary>
        /// Сохранить шаблон
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult> Save([FromForm] TmSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            // The DTO binds from form data here, while SaveClipboard binds the same type from the
            // JSON body.
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The provider builds the ActionResult itself, and it is returned unchanged
                // without a ProxyStoreResponse wrapper.
                var responseDto = await templateManagerProvider.SaveAsync(requestDto, cancellationToken).ConfigureAwait(false);

                return responseDto;
            }
            catch (SoftException ex)
            {
                // Unlike the other actions, a SoftException leaves this action: a new
                // SoftException with the same message and a single-space second argument is
                // thrown, and the original exception is not attached to it.
                throw new SoftException(ex.Message, " ");
            }
            catch (Exception ex)
            {
                // Other failures are logged and become a 400 BadRequest with no body.
                Logger.LogError(ex, ex.Message);

                return BadRequest();
            }
        }

        /// <summary>
        /// Сохранить скрипт данных в буфер
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<StringResponseDto>> SaveClipboard([FromBody] TmSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The provider returns the data script as a string, which becomes the success
                // payload.
                var data = await this.templateManagerProvider.SaveClipboardAsync(requestDto, cancellationToken).ConfigureAwait(false);

                return ProxyStoreResponse<string, string, StringResponseDto>.CreateSuccessResponse(data);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<string, string, StringResponseDto>.CreateErrorResponse("Ошибка при получении скрипта");
            }
        }

        /// <summary>
        /// Загрузить шаблон
        /// </summary>
        /// <param name="requestDto">Модель запроса</param>
        public async Task<ActionResult<BackUpResponseDto>> UploadTemplate([FromBody] TmIdRequestDto requestDto, CancellationToken cancellationToken)
        {
            if(!ModelState.IsValid) return ModelStateError();

            try
            {
                // The provider returns no value, so success only means the call finished without
                // throwing.
                await this.templateManagerProvider.UploadTemplateAsync(requestDto, cancellationToken).ConfigureAwait(false);

                // The success envelope is empty, the same as after DataBackUp.
                return ProxyStoreResponse<string, BackUpResponseDto>.CreateSuccessResponse();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);

                return ProxyStoreResponse<string, BackUpResponseDto>.CreateErrorResponse("Ошибка при загрузке шаблона");
            }
        }
    }
}
