using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Reports.DomainModels;
using Allabex.WebNext.Reports.Dto;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MKS.Spreadsheet;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// Template manager operations: checking, backing up and restoring table data, storage import
    /// and export, rendering and saving.
    /// </summary>
    public interface ITemplateManagerProvider
    {
        /// <summary>
        /// Выполняет проверку наличия шаблона и кодировки.
        /// </summary>
        /// <param name="templateId">Путь до шаблона.</param>
        /// <returns>Tuple bool - признак успешного выполнения, string - сообщение об ошибке.</returns>
        public Tuple<bool, string> CheckTemplate(string templateId);

        /// <summary>
        /// Создает резервную копию данных таблицы.
        /// </summary>
        /// <param name="address">Адрес ячейки от которой делается резервная копия.</param>
        /// <param name="book">Книга для работы (шаблон) в формате R1C1.</param>
        /// <returns>Backup workbook.</returns>
        public Workbook DataBackUp(string address, Workbook book);

        /// <summary>
        /// Восстанавливает данные таблицы из резервной копии.
        /// </summary>
        /// <param name="backUpWorkbook">Резервная копия.</param>
        /// <param name="address">Адрес ячейки с которой началасть бекап.</param>
        /// <param name="book">Валидный шаблон.</param>
        bool DataUnBackUp(Workbook backUpWorkbook, string address, Workbook book);

        /// <summary>
        ///     Удалить шаблоны.
        /// </summary>
        /// <param name="templates">Файлы шаблонов.</param>
        Task<DeleteTemplateDto> DeleteTemplateAsync(TemplateDto[] templates, CancellationToken cancellationToken);

        /// <summary>
        ///     Скачать файл Excel.
        /// </summary>
        /// <param name="requestDto">Файл шаблона.</param>
        Task<TemplateShablonDto> DownloadTemplateAsync(TmDownloadRequestDto requestDto, CancellationToken cancellationToken);

        /// <summary>
        ///     Импорт с диска.
        /// </summary>
        Task<TemplateShablonDto> ImportAsync(TmImportRequestDto requestDto, IFormFile formFile, CancellationToken cancellationToken);

        /// <summary>
        /// Loads the model that backs the template manager screen.
        /// </summary>
        Task<TemplateManagerModel> LoadOutcomeAsync(CancellationToken cancellationToken);

        /// <summary>
        ///     Список вариантов для получения имен шаблонов.
        /// </summary>
        Task<string> ListAlternativeAsync(TmListAlternativeRequestDto requestDto, CancellationToken cancellationToken);

        /// <summary>
        ///     Открытие (загрузка) шаблона из хранилища шаблонов.
        /// </summary>
        /// <param name="name">Имя шаблона.</param>
        /// <param name="dir">Директория.</param>
        Task<TemplateShablonDto> OpenUploadAsync(string name, string dir, CancellationToken cancellationToken);

        /// <summary>
        ///     Обновление информации об именах шаблонов (без учета регистра, без учета диска, с диска).
        /// </summary>
        TemplateConvertDto RefreshNastr(string templateId, CancellationToken cancellationToken);

        /// <summary>
        ///     Отобразить.
        /// </summary>
        Task<TemplateShablonDto> RenderTemplateAsync(TmRenderRequestDto requestDto, CancellationToken cancellationToken);

        /// <summary>
        ///     Сохранить.
        /// </summary>
        Task<ActionResult> SaveAsync(TmSaveRequestDto requestDto, CancellationToken cancellationToken);

        /// <summary>
        ///     Сохранить из буфера.
        /// </summary>
        Task<string> SaveClipboardAsync(TmSaveRequestDto requestDto, CancellationToken cancellationToken);

        /// <summary>
        ///     Экспорт на диск.
        /// </summary>
        Task UploadTemplateAsync(TmIdRequestDto requestDto, CancellationToken cancellationToken);
    }
}
