/*
 * Serves the template manager's requests. It finds template files in per-user folders, loads them
 * into spreadsheet workbooks or rich-text documents, renders them into pages through the Razor
 * view renderer, and returns the page together with parsed template settings in a DTO. Most
 * operations resolve a TemplateManagerModel for the session's data source and fill its selection
 * or template properties. The model or TemplateManagerHelper then does the importing, exporting,
 * deleting or parsing. File lookups by id go through GetTemplate, UploadTemplateAsync and
 * DownloadCustomTemplate, and each of them keeps only matches that IsWithinDirectory places under
 * the searched folder. RenderTemplateAsync builds a fresh template sheet cell by cell, then calls
 * InsertGroupInTemplate once per extra group, re-parsing the sheet so the model's ranges follow
 * the rows as they move.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.DbClient;
using Allabex.Reports.DomainModels;
using Allabex.SKCellConvert;
using Allabex.Utilities;
using Allabex.WebNext.Reports;
using Allabex.WebNext.Reports.Configuration;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Services;
using Allabex.WebNext.Reports.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MKS.Office;
using MKS.Spreadsheet;
using MKS.XtraRichEdit;
using Allabex.Core.DomainObjects;
using Allabex.SKCellConvert.Helpers;
using Allabex.Core.Extensions;
using Allabex.Reports.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.Core;
using Allabex.Calculator;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Reports.Service;
using Allabex.Services.Common;
using Newtonsoft.Json;
using Allabex.Core.Exceptions;
using Microsoft.Extensions.Localization;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.Core.IO;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// The only per-instance state is the injected collaborators and the user session taken at
    /// construction. Operations that need a TemplateManagerModel resolve one for themselves on each
    /// call.
    /// </summary>
    public class TemplateManagerProvider : ITemplateManagerProvider
    {
        /// <summary>
        /// Builds a cell converter for a given connection. Only ListAlternativeAsync uses it, to
        /// turn report template data into a workbook.
        /// </summary>
        private readonly Func<ConnectionSettings, Allabex.SKCellConvert.SKCellConvert> m_cellConverterFactory;
        private readonly ModelProvider<TemplateManagerModel> m_templateModelProvider;
        private readonly ImagesLoaderProvider m_imagesLoaderProvider;
        private readonly IRazorViewRenderer m_razorViewRenderer;
        private readonly IProxy<PrintAdapter> m_printProxy;
        private readonly PathProvider m_pathProvider;
        /// <summary>
        /// Captured once from the accessor. It supplies DataSource and every per-user folder path
        /// used below.
        /// </summary>
        private readonly UserSession m_userSession;

        /// <summary>
        /// Null-conditional, so it yields null instead of throwing when no session was captured.
        /// </summary>
        private DataSource DataSource => m_userSession?.DataSource;

        public TemplateManagerProvider(
            Func<ConnectionSettings, Allabex.SKCellConvert.SKCellConvert> cellConverterFactory, 
            ModelProvider<TemplateManagerModel> templateModelProvider, 
            ImagesLoaderProvider imagesLoaderProvider,
            IUserSessionAccessor userSessionAccessor,
            IRazorViewRenderer razorViewRenderer, 
            IProxy<PrintAdapter> printProxy, 
            PathProvider pathProvider
            )
        {

            m_cellConverterFactory = cellConverterFactory;
            m_templateModelProvider = templateModelProvider;
            m_imagesLoaderProvider = imagesLoaderProvider;
            // The session is read here only, so the instance stays bound to whichever session was
            // current when it was built.
            m_userSession = userSessionAccessor.UserSession;
            m_razorViewRenderer = razorViewRenderer;
            m_printProxy = printProxy;
            m_pathProvider = pathProvider;
        }

        /// <summary>
        /// Returns (true, errors) when the model's check reports errors. Returns (false, null) when
        /// the template is not found exactly once or when the check passes. Only on a passing check
        /// is the loaded workbook disposed and its file removed.
        /// </summary>
        public Tuple<bool, string> CheckTemplate(string templateId)
        {
            var template = GetTemplate(templateId);
            if (template == null) return new Tuple<bool, string>(false, null);
            var book = template.Item1;
            var templatePath = template.Item2;

            var tm = m_templateModelProvider.ResolveModel(DataSource);
            tm.TemplateBook = book;
            tm.TemplateCheck(book);
            // ErrorsList is read after TemplateCheck runs; a null or empty string counts as a
            // pass.
            var error = tm.ErrorsList;
            if (!string.IsNullOrEmpty(error))
            {
                return new Tuple<bool, string>(true, tm.ErrorsList);
            }

            book.Dispose();
            PathHelper.TryAsyncDeleteFile(templatePath);

            return new Tuple<bool, string>(false, null);
        }

        /// <summary>
        /// Copies each semicolon-separated address from the active sheet of book into the same
        /// address on the first sheet of a new workbook. For example, "A1:B2;D5" copies two blocks
        /// to A1:B2 and D5. The sheet is added when CreateWorkbook yields none, so the index 0
        /// below always exists.
        /// </summary>
        public Workbook DataBackUp(string address, Workbook book)
        {
            var result = Helper.CreateWorkbook();
            if (result.Worksheets.Count == 0) result.Worksheets.Add();

            var addressArr = address.Split(';');
            foreach (var addr in addressArr)
            {
                result.Worksheets[0].Range[addr].CopyFrom(book.Worksheets.ActiveWorksheet.Range[addr]);
            }

            return result;
        }

        /// <summary>
        /// Reverse of DataBackUp: copies each address from the backup's first sheet back into
        /// book's active sheet. Returns false for a null backup or one without sheets, otherwise
        /// true.
        /// </summary>
        public bool DataUnBackUp(Workbook backUpWorkbook, string address, Workbook book)
        {
            if (backUpWorkbook == null) return false;
            if (backUpWorkbook.Worksheets.Count == 0) return false;

            var addressArr = address.Split(';');
            // The system style is applied before any copying, so UpdateSystemRow below can rely on
            // it being present in book.
            Helper.SetSystemStyle(book);

            // system row
            if (addressArr.Length == 0) return false;

            // The union starts at the first address and grows with each restored range. For
            // "A1;C3" it ends as A1 plus C3, and that is what gets marked as the system row.
            var rangeSy = book.Worksheets.ActiveWorksheet.Range[addressArr[0]];
            foreach (var addr in addressArr)
            {
                book.Worksheets.ActiveWorksheet.Range[addr].CopyFrom(backUpWorkbook.Worksheets[0].Range[addr]);
                rangeSy = rangeSy.Union(book.Worksheets.ActiveWorksheet.Range[addr]);
            }

            Helper.UpdateSystemRow(rangeSy);

            return true;
        }

        /// <summary>
        /// LoadOutcomeAsync fills the model's template list first. Each requested template then
        /// becomes a (Name, Code) pair in the selection, which model.DeleteTemplateAsync acts on.
        /// </summary>
        public async Task<DeleteTemplateDto> DeleteTemplateAsync(TemplateDto[] templates, CancellationToken cancellationToken)
        {
            var model = await LoadOutcomeAsync(cancellationToken);

            model.SelectedTemplateNames = new List<Tuple<string, string>>();

            foreach (var template in templates)
            {
                model.SelectedTemplateNames.Add(Tuple.Create(template.Name, template.Code));
            }

            await model.DeleteTemplateAsync(null, cancellationToken);

            return new DeleteTemplateDto()
            {
                Outcome = model.Outcome,
                LogMessage = model.LogMessage
            };
        }

        /// <summary>
        /// Загружает данные шаблона (или создает ДЗ если не удалось получить данные для скачиваемого шаблона)
        /// </summary>
        public async Task<TemplateShablonDto> DownloadTemplateAsync(TmDownloadRequestDto requestDto, CancellationToken cancellationToken)
        {
            //ui передает viewType
            //в случае если пройдешь в DownloadTemplate кода ниже строчки if (isTemplate && viewType == null) мы смотрим на viewType.
            //Он приходит либо spreadsheet, либо если не находим относительно его, то есть он не как тип окна, то передается имя скачиваемого шаблона
            //Как такового приложения с DZ не осталось, мы больше всегда видим новый лист.Для скачиваемых типов окон мы открываем новый тип окна
            //равный полученному виду в запросе.

            var standalone = requestDto.Standalone;
            // The request fields decide between two branches. A real template file name loads that
            // template; anything else opens an empty or custom document, chosen by viewType.
            var templateName = requestDto.TemplateName;
            var viewType = requestDto.ViewType;

            //под шаблонами имеются в виду имена контролов, они генерируются js кодом на странице
            var isTemplate = false;
            if (!string.IsNullOrEmpty(templateName))
            {
                // A name starting with "upload" (case-insensitive) is a link to a file, not a
                // template. Only names that are not such links and have an extension count as
                // templates. For example, "report.xlt" is a template, "spreadsheet" has no
                // extension and is not, and "upload_17419" is a link.
                var isUploadServiceLink = templateName.StartsWith("upload", StringComparison.CurrentCultureIgnoreCase);
                var ext = Path.GetExtension(templateName);
                isTemplate = !isUploadServiceLink && !string.IsNullOrEmpty(ext);

                //achtung!!!! Если не задаётся имя файла маски выгрузки col порой прилетает ссылка на upload
                //причем в одном и том же запросе может быть два таких типа. url для template уникален, в отличии от upload_17419
                //(хоть там и add_ перед ним)
                //такая странная логика не на стороне ui, а в финере или базе
                if (isUploadServiceLink)
                {
                    // The linked file is downloaded into the user's report folder and its file
                    // name becomes viewType. That name then fails the switch below and is looked
                    // up by DownloadCustomTemplate in the same folder. Creating the FileInfo with
                    // IsReadOnly = false also clears the read-only flag on the file.
                    var (fileLocal, _, _) = await m_imagesLoaderProvider.DownloadFileAsync(templateName, PathProvider.UserRepGenPhysical(m_userSession), cancellationToken);
                    var fileInfo = new FileInfo(fileLocal) {IsReadOnly = false};
                    viewType = fileInfo.Name;
                }
                // A viewType sent by the UI is kept. Only when none was given does the bare name
                // stand in as the window type.
                if (!isTemplate)
                {
                    //если считали расширение из имени viewType мы готовили тип окна, поэтому не трогаем
                    //в противном случае считали расширение итп, тогда пользуемся именем раз не готовили тип окна.
                    if (string.IsNullOrEmpty(viewType))
                        viewType = templateName;
                }
            }


            //пользуемся моделью для загрузки данных для шаблона
            var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            // The template branch tries a workbook first, then rich text, then the model's error.
            // When the model sets none of the three, control falls through to the final return
            // null.
            if (isTemplate)
            {
                model.SelectedTemplateName = Tuple.Create(templateName, "");
                model.DownloadTemplate();
                if (model.TemplateBook != null)
                {
                    // The template name becomes the workbook title before rendering, so the
                    // rendered book carries the file's name.
                    model.TemplateBook.DocumentProperties.Title = templateName;
                    var page = await m_razorViewRenderer.RenderWorkbook(new RazorViewRendererParams(m_userSession)
                    {
                        WorkBook = model.TemplateBook, 
                        IsStandalone = standalone, 
                        IsTemplateManager = true
                    });
                    // The reply carries the rendered page plus the settings TemplateManagerHelper
                    // parses from the same book.
                    return new TemplateShablonDto
                    {
                        Page = page,
                        Type = nameof(RazorViewType.Spreadsheet),
                        TemplateConvert = TemplateManagerHelper.ParseSheet(model, model.TemplateBook)
                    };
                }

                if (model.TemplateText != null)
                {
                    var page = await m_razorViewRenderer.RenderText(new RazorViewRendererParams(m_userSession) {Text = model.TemplateText});
                    return new TemplateShablonDto
                    {
                        Page = page,
                        Type = nameof(RazorViewType.RichEdit)
                    };
                }

                if (!string.IsNullOrEmpty(model.Error))
                {
                    return new TemplateShablonDto
                    {
                        Error = model.Error
                    };
                }
            }
            else
            {
                //если не смогли достать данные, загружаем в окне пустую книгу
                var viewTypeFlag = RazorViewType.Spreadsheet; //default vyvodim
                // fn gets an extension only when viewType matches a known type. With an empty
                // viewType it stays "empty_document" and the page is a blank spreadsheet.
                var fn = "empty_document";
                if (!string.IsNullOrEmpty(viewType))
                {
                    // Trimming and lower-casing lets " RichEdit " select the rich-edit case. The
                    // lowered value also reaches DownloadCustomTemplate, whose search ignores
                    // case, so lowering does not break the lookup.
                    viewType = viewType.Trim().ToLower();
                    switch (viewType)
                    {
                        case "spreadsheet":
                            viewTypeFlag = RazorViewType.Spreadsheet;
                            fn = fn + ".xlt";
                            break;
                        case "richedit":
                            viewTypeFlag = RazorViewType.RichEdit;
                            fn = fn + ".rtf";
                            break;
                        default:
                            // Any other value, such as a downloaded file name or a guid returned
                            // by ListAlternativeAsync, is searched for as a file in the user's
                            // report folder.
                            return await DownloadCustomTemplate(viewType, cancellationToken);
                    }
                }

                var page = viewTypeFlag == RazorViewType.Spreadsheet
                    ? await m_razorViewRenderer.RenderNewWorkbook(m_userSession)
                    : await m_razorViewRenderer.RenderText(new RazorViewRendererParams(m_userSession)
                    {
                        Text = "",
                        IsStandalone = standalone
                    });

                return new TemplateShablonDto
                {
                    Page = page,
                    FileName = fn,
                    Type = viewTypeFlag.ToString(),
                    TemplateConvert = TemplateManagerHelper.GetTemplateConvert(model, null)
                };
            }
            // Reached only in the template branch, when the model produced no book, no text and no
            // error.
            return null;
        }

        public async Task<TemplateShablonDto> ImportAsync(TmImportRequestDto requestDto, IFormFile formFile, CancellationToken cancellationToken)
        {
            // The Templates subfolder is created first. Older files are then cleared out of the
            // uploads folder before the new upload is written.
            string uploadsDir = PathProvider.GetUserPhysicalUploads(m_userSession);
            var tempDir = Directory.CreateDirectory(Path.Combine(uploadsDir, "Templates"));

            IOHelper.RemoveFiles(uploadsDir, "*", true);

            // Path.GetFileName drops any directory part of the client-supplied name, so the file
            // is written directly inside the Templates folder.
            var nameWithExt = Path.GetFileName(formFile.FileName);
            var fullNameFile = Path.Combine(tempDir.FullName, nameWithExt);
            // The extension without its dot: "report.xlsx" gives "xlsx", and a name without an
            // extension gives an empty string.
            var ext = Path.GetExtension(nameWithExt).Replace(".", "");
            //WBP-11277
            if (File.Exists(fullNameFile))
            {
                File.Delete(fullNameFile);
            }
            if (requestDto.Accept != null)
            {
                // Accept must contain ".ext" not followed by a word character, compared
                // case-insensitively. With Accept ".xls,.xlsx", the extension "xls" matches at
                // ".xls,", but "xl" matches nowhere because each ".xl" is followed by "s". The
                // extension is escaped, so characters like "+" are taken literally. A null Accept
                // skips the check.
                if (!System.Text.RegularExpressions.Regex.IsMatch(requestDto.Accept, $@"\.{System.Text.RegularExpressions.Regex.Escape(ext)}(?!\w)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    throw new SoftException(string.Format(LocalizableResources.TemplateManagerController_Import_Неподходящий_формат_файла___0_____br_Поддерживаемые_форматы___1__, ext, requestDto.Accept));
                }
            }
            // FileMode.Create writes the upload from the start of a new file. Any earlier file of
            // that name was already deleted above.
            await using (var fs = new FileStream(fullNameFile, FileMode.Create))
            {
                await formFile.CopyToAsync(fs, cancellationToken);
            }

            // "import" stores the file in the database through the model, "open" renders it for
            // editing, and any other operation returns null without further action.
            string operation = requestDto.Operation;
            switch (operation)
            {
                case "import":
                {
                    //достаем модель и загружаем данные
                    var model = await LoadOutcomeAsync(cancellationToken);

                    // Both items of the pair hold the full path of the saved file, which the
                    // model's upload reads from.
                    model.SelectedTemplateNames = new() { Tuple.Create(fullNameFile, fullNameFile) };
                    model.TemplateName = nameWithExt;
                    model.NewVersionDb = requestDto.IsNewVersionDb;
                    await model.UploadTemplateAsync();
                    return new TemplateShablonDto()
                    {
                        FileName = nameWithExt,
                        Outcome = model.Outcome
                    };
                }
                case "open":
                {
                    var param = new RazorViewRendererParams(m_userSession)
                    {
                        IsTemplateManager = true,
                        IsStandalone = requestDto.Standalone
                    };

                    // An exact, case-sensitive comparison: only "spreadsheet" opens as a workbook.
                    // Every other value is rendered as a document and labelled RichEdit.
                    if (requestDto.ViewType == "spreadsheet")
                    {
                        return await OpenAsync(param, fullNameFile, cancellationToken);
                    }

                    var page = await m_razorViewRenderer.RenderDocument(fullNameFile, param);
                    return new TemplateShablonDto()
                    {
                        FileName = nameWithExt,
                        Page = page,
                        Type = nameof(RazorViewType.RichEdit)
                    };
                }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Resolves a model and loads its template list. DeleteTemplateAsync and the import path
        /// depend on this before they set their selection.
        /// </summary>
        public async Task<TemplateManagerModel> LoadOutcomeAsync(CancellationToken cancellationToken)
        {
            //пользуемся моделью для загрузки данных для шаблона
            var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            await model.GetTemplatesAsync(cancellationToken);
            return model;
        }

        public async Task<string> ListAlternativeAsync(TmListAlternativeRequestDto requestDto, CancellationToken cancellationToken)
        {
            // IsSummary travels to the report call as "1" or "0". The returned outcome carries the
            // template data that the converter below turns into a workbook.
            var templateOutcome = await UtilsReport.GetListTemplate(m_userSession, requestDto.Code, requestDto.Columns, m_printProxy, requestDto.Title, "", requestDto.IsSummary ? "1" : "0", cancellationToken);

            var templateData = templateOutcome.TaskArguments.ReportData.PrintDataSets.Template.TemplateData;

            // расставляем настройки конвертера

            var cc = m_cellConverterFactory(DataSource.Connection);
            cc.ServerName = DataSource.Connection.Server;
            cc.DataBaseName = DataSource.Connection.DataBase;

            var book = await cc.ConvertToWorkbookAsync(templateData, cancellationToken);

            var guid = Guid.NewGuid().ToString();
            // A fresh guid keeps each saved file name unique. For example, a guid g produces
            // template_g.xlsx in the user's report folder.
            var name = $"template_{guid}.xlsx";
            var fullPath = Path.Combine(PathProvider.UserRepGenPhysical(m_userSession), name);
            var fi = new FileInfo(fullPath);
            var fullName = fi.FullName;

            await book.SaveDocumentAsync(fullName, MKS.Spreadsheet.DocumentFormat.Xlsx, cancellationToken);
            // Only the guid is returned. DownloadCustomTemplate finds the file again by searching
            // the same folder for names containing it.
            return guid;
        }

        public async Task<TemplateShablonDto> OpenUploadAsync(string name, string dir, CancellationToken cancellationToken)
        {
            var repGenDir = PathProvider.UserRepGenPhysical(m_userSession);
            // dir is resolved against the report folder. A result outside that folder, or a folder
            // that does not exist, yields null.
            var upu = Path.GetFullPath(Path.Combine(repGenDir, dir));
            if (!IsWithinDirectory(repGenDir, upu)) return null;
            if (!Directory.Exists(upu)) return null;
            // The file name has invalid characters replaced before it is combined with the folder;
            // a missing file yields null.
            var fileName = UtilsFile.ReplaceInvalidCharacters(name);
            var fileInfo = new FileInfo(Path.Combine(upu, fileName));
            if (!fileInfo.Exists)
            {
                return null;
            }
            var rvrp = new RazorViewRendererParams(m_userSession)
            {
                IsTemplateManager = true, 
                IsStandalone = true
            };
            return await OpenAsync(rvrp, fileInfo.FullName, cancellationToken);
        }

        /// <summary>
        /// Reloads the template file by id and returns the settings parsed from it. Returns null
        /// when the id does not match exactly one file.
        /// </summary>
        public TemplateConvertDto RefreshNastr(string templateId, CancellationToken cancellationToken)
        {
            //достаем книгу из файла по полному имени
            var template = GetTemplate(templateId);
            if (template == null) return null;

            //создаем модель
            var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);

            var book = template.Item1;
            return TemplateManagerHelper.GetTemplateConvert(model, book);
        }

        /// <summary>
        /// Rebuilds the template sheet from the submitted settings and returns it rendered with its
        /// parsed settings. Returns null when the template is missing or no group header can be
        /// found after the first pass.
        /// </summary>
        public async Task<TemplateShablonDto> RenderTemplateAsync(TmRenderRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Достаем параметры
            var templateSettings = requestDto.TemplateSettings;

            //достаем книгу из файла по полному имени
            var template = GetTemplate(requestDto.TemplateId);
            if (template == null) return null;

            Workbook workbook = template.Item1;
            var sheet = workbook.Worksheets.ActiveWorksheet;
            // The used range is cleared by entire rows, so the layout below starts on an empty
            // sheet.
            sheet.DeleteCells(sheet.GetUsedRange(), DeleteMode.EntireRow);
            //если групп нет - добавляем в функции 
            if (templateSettings.GroupList.Count == 0)
            {
                // With no groups submitted, one default group is added so the sheet always has at
                // least one group to lay out.
                TemplateManagerHelper.AddGroupElement(templateSettings, "Отчет");
            }

            //создаем модель
            var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            model.TemplateClear();

            // Still no group after the default was added means there is nothing to render.
            if (templateSettings.GroupList.Count == 0) return null;

            sheet.DeleteCells(sheet.GetUsedRange());

            // Print settings are applied before the cells are filled. Row 1 then becomes the
            // system row holding the header fields.
            TemplateManagerHelper.RenderPrintSettings(sheet, templateSettings);

            var range = sheet.Range["1:1"];
            Helper.SetSystemRow(range);

            //Отрисовываем "Число групп"
            range = sheet.Range["A1"];
            Helper.SetCellBaseStyle(range);
            range.Value = "Число групп:";

            range = range.Offset(0, 1);
            Helper.SetCellBaseStyle(range);
            // B1 holds the group count. It starts at 1 and InsertGroupInTemplate raises it after
            // each extra group.
            range.Value = 1;

            //Отрисовываем доп. поля
            range = sheet.Range["C1"];
            Helper.SetCellBaseStyle(range);
            // The extra fields go to C1, the extra conditions to E1, the server sort list to F1
            // and the duplicate flag to N1. Each field's range is also handed to the model.
            model.TemplateDopFieldsRange = range;
            model.TemplateDopFieldsRange.Value = templateSettings.DopFields;

            //Отрисовываем доп. условия
            range = sheet.Range["E1"];
            Helper.SetCellBaseStyle(range);
            model.TemplateDopConditionRange = range;
            model.TemplateDopConditionRange.Value = templateSettings.DopCond;

	        //Отрисовываем "Сортировать на сервере по:"
	        range = sheet.Range["F1"];
	        Helper.SetCellBaseStyle(range);
	        model.TemplateSortListRange = range;
	        model.TemplateSortListRange.Value = templateSettings.SortListString;

            // Отрисовываем "Удалять дубликаты":
            range = sheet.Range["N1"];
            range.Value = templateSettings.DelDubblString;

            //Отрисовываем первую группу
            range = sheet.Range["A5"];
            // The first group's settings are laid out from A5. The returned range, moved two rows
            // down, gives the cell that becomes the data marker and the model's data range.
            range = TemplateManagerHelper.InsertGroupSettings(range, 0, true, true, templateSettings.GroupList[0]);
            range = range.Offset(2, 0)[0];
            Helper.SetCellBaseStyle(range);
            range.Value = "^ Данные";
            model.TemplateDataRange = range;

            // The data marker's full row and the row three below it are both marked as system
            // rows. The first cell of the lower one gets the end label for group 1.
            range = Helper.GetFullRowOrColumn(range, true);
            Helper.SetSystemRow(range);
            range = range.Offset(3, 0);
            Helper.SetSystemRow(range);

            range = range[0];
            range.Value = "^ Концовка группы №1:";

            // The first parse must find the group header that InsertGroupInTemplate anchors on.
            // Without one the method returns null before adding groups.
            var res = model.ParseSheet(workbook, false, true, false);
            if (model.TemplateGroupElementRange == null || model.TemplateGroupElementRange.Count == 0 || model.TemplateGroupElementRange[0]==null)
                //WBP-8671
                return null;

            //Добавляем остальные группы
            for (int i = 1; i < templateSettings.GroupList.Count; i++)
            {
                // Each extra group is appended after the current last one, numbered from 2. With
                // three groups the calls use 2 and 3, and each call re-parses the sheet itself.
                await InsertGroupInTemplate(-1, i + 1, sheet, workbook, cancellationToken);
            }

            // A final parse refreshes the model. Its error text, when there is any, is shown in a
            // message box, but rendering still goes ahead.
            res = model.ParseSheet(workbook, false, true, false);

            if (!string.IsNullOrEmpty(res))
            {
                await ChooseBox.ShowAsync(res, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error, cancellationToken);
            }


            range = sheet.Range["A2"];
            var range2 = range.Offset(0, 0);
            range = Helper.GetRangeFromRanges(range, range2);
            range.Merge();

            range = sheet.Range["A2"];
            // The "bold" style is created on first use and reused afterwards, so repeated renders
            // of the same workbook do not add it twice.
            if (!sheet.Workbook.Styles.Contains("bold"))
            {
                var style = sheet.Workbook.Styles.Add("bold");
                style.Font.Bold = true;
            }
            range.Style = sheet.Workbook.Styles["bold"];
            Helper.SetCellBaseStyle(range);
            range.Value = string.Empty;
            range.Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
            range.Worksheet.Columns[range.LeftColumnIndex].AutoFit();
            range = sheet.Range["A3"];
            range2 = range.Offset(0, 0);
            range = Helper.GetRangeFromRanges(range, range2);
            range.Merge();

            var page =  await m_razorViewRenderer.RenderWorkbook(new RazorViewRendererParams(m_userSession)
            {
                WorkBook = workbook, 
                IsTemplateManager = true
            });

            return new TemplateShablonDto
            {
                FileName = requestDto.TemplateName,
                Page = page,
                Type = nameof(RazorViewType.Spreadsheet),
                TemplateConvert = TemplateManagerHelper.ParseSheet(model, workbook)
            };
        }

        /// <summary>
        /// Names, Codes and Systems are read in parallel by index, up to the count of Codes. Each
        /// index becomes a (name, system flag, code) entry for the script.
        /// </summary>
        public async Task<ActionResult> SaveAsync(TmSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Создаем модель
            var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            model.ExportToPostgreSQL = requestDto.IsPostgre;
            model.SelectedTemplates = new(); // bool - sys
            model.SelectedFiles = new ();

            //в списке может быть как одно имя файла, так и сразу несколько
            for (int i = 0; i < requestDto.Codes.Count; i++)
            {
                var fName = requestDto.Names[i];
                var code = requestDto.Codes[i];
                var sys = Convert.ToBoolean(requestDto.Systems[i]);
                var res = Tuple.Create(fName, sys, code);
                //список имен для скрипта
                model.SelectedTemplates.Add(res);
                //список имен фалов, если одно имя считаем полное, иначе префикс
                if (requestDto.Codes.Count == 1)
                {
                    model.SelectedFiles.Add(TemplateManagerHelper.GetFileName(fName, sys, requestDto.OperationType));
                }
                else
                {
                    model.SelectedFiles.Add(TemplateManagerHelper.GetPrefixScriptFileName(fName, sys) + fName);
                }
            }

            //по типу операции определяем что мы собираемся делать
            switch (requestDto.OperationType)
            {
                case TemplateManagerModel.OperationType.FileExport:
                    {
                        return await TemplateManagerHelper.HandleFileExportAsync(model, cancellationToken);
                    }

                case TemplateManagerModel.OperationType.ScriptExport:
                    {
                        return await TemplateManagerHelper.HandleScriptExportAsync(model, cancellationToken);
                    }

                default:
                    throw new SoftException(string.Format(LocalizableResources.TemplateManagerController_Save_Тип_операции__0__не_поддерживается, requestDto.OperationType));
            }
        }

        /// <summary>
        /// Builds the same (name, system flag, code) selection as SaveAsync but without file names,
        /// with PostgreSQL export off. The helper turns it into the clipboard text.
        /// </summary>
        public async Task<string> SaveClipboardAsync(TmSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Создаем модель
            var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            model.ExportToPostgreSQL = false;
            model.SelectedTemplates = new List<Tuple<string, bool, string>>(); // bool - sys

            //в списке может быть как одно имя файла, так и сразу несколько
            for (int i = 0; i < requestDto.Codes.Count; i++)
            {
                var fName = requestDto.Names[i];
                var code = requestDto.Codes[i];
                var sys = Convert.ToBoolean(requestDto.Systems[i]);
                var res = Tuple.Create(fName, sys, code);
                //список имен для скрипта
                model.SelectedTemplates.Add(res);
            }

            return await TemplateManagerHelper.HandleClipboardExportAsync(model, cancellationToken);
        }

        public async Task UploadTemplateAsync(TmIdRequestDto requestDto, CancellationToken cancellationToken)
        {
            var upu = PathProvider.UserPhysical(m_userSession);
            var sd = new DirectoryInfo(upu);
            // Searches the user folder and its subfolders for TemplateId with any extension.
            // Unless exactly one file matches, the method does nothing.
            var tfiles = sd.GetFiles(requestDto.TemplateId + ".*", SearchOption.AllDirectories)
                .Where(f => IsWithinDirectory(sd.FullName, f.FullName)).ToArray();
            if (tfiles.Length == 1)
            {
                var fileName = tfiles[0].FullName;

                // The copy goes to TemplateName in the user folder root, overwriting any file
                // there. A name that resolves outside that folder ends the call.
                var templateFullName = Path.Combine(sd.FullName, requestDto.TemplateName);
                if (!IsWithinDirectory(sd.FullName, templateFullName))
                {
                    return;
                }
                File.Copy(fileName, templateFullName, true);

                var extension = new FileInfo(templateFullName).Extension;
                // The Excel branch is chosen by whether the source extension contains "xl", as in
                // ".xlsx" or ".xlt". The load format comes from the target name's extension.
                var isExcelTemplate = tfiles[0].Extension.Contains("xl", StringComparison.CurrentCultureIgnoreCase);

                //создаем модель и заполняем ее
                var model = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
                // The model is reset and marked as uploading an opened template before the book or
                // text is attached.
                model.LogMessage = "";
                model.SelectedTemplateNames ??= new ();
                model.SelectedTemplateNames.Clear();
                model.TemplateClear();
                model.UploadOpenedTemplate = true;
                model.TemplateName = requestDto.TemplateName;
                model.NewVersionDb = requestDto.IsNewVersionDb;

                if (isExcelTemplate)
                {
                    var workbook = Helper.CreateWorkbook();
                    Helper.SetSystemStyle(workbook);
                    await workbook.LoadDocumentAsync(templateFullName,
                        ReportXHelper.GetSpreadsheetDocumentFormat(extension),
                        cancellationToken
                    );

                    model.TemplateBook = workbook;
                }
                else
                {
                    //тип richEdit не поддерживает DocxML. Достаточно будет отчета в формате RTF и RTFML
                    using (var saver = new RichEditDocumentServer())
                    {
                        await saver.LoadDocumentAsync(templateFullName,
                            ReportXHelper.GetRichEditDocumentFormat(extension),
                            cancellationToken
                        );

                        // Rich documents go to the model as RTF text, with TemplateBook cleared so
                        // only the text is uploaded.
                        model.TemplateBook = null;
                        model.TemplateText = saver.RtfText;
                    }
                }
                await model.UploadTemplateAsync();
                // After the upload, both the found file and its renamed copy are scheduled for
                // deletion.
                PathHelper.TryAsyncDeleteFile(fileName);
                PathHelper.TryAsyncDeleteFile(templateFullName);
            }
        }

        /// <summary>
        /// Looks in the user's report folder and its subfolders, ignoring case, for a file whose
        /// name contains guid. It throws FileNotFoundException when the folder or a match is
        /// missing and takes the first match otherwise.
        /// </summary>
        private async Task<TemplateShablonDto> DownloadCustomTemplate(string guid, CancellationToken cancellationToken)
        {
            var dir = new DirectoryInfo(PathProvider.UserRepGenPhysical(m_userSession));
            if (!dir.Exists)
            {
                throw new FileNotFoundException("Файл отсутствует на сервере");
            }

            var files = dir.GetFiles("*" + guid + "*", new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive })
                .Where(f => IsWithinDirectory(dir.FullName, f.FullName)).ToArray();
            if (files.Length == 0)
            {
                throw new FileNotFoundException("Файл отсутствует на сервере");
            }
            var file = files[0];

            Workbook workbook = null;
            RazorViewType viewType;
            // An extension starting with ".x", such as ".xlsx" or ".xlt", is loaded as a workbook.
            // Every other file is rendered as a document and workbook stays null.
            if (file.Extension.StartsWith(".x"))
            {
                viewType = RazorViewType.Spreadsheet;
                workbook = Helper.CreateWorkbook();
                Helper.SetSystemStyle(workbook);
                await workbook.LoadDocumentAsync(file.FullName, cancellationToken);
            }
            else viewType = RazorViewType.RichEdit;

            var page = viewType == RazorViewType.Spreadsheet
                ? await m_razorViewRenderer.RenderWorkbook(new RazorViewRendererParams(m_userSession)
                {
                    WorkBook = workbook
                })
                : await m_razorViewRenderer.RenderDocument(file.FullName, new RazorViewRendererParams(m_userSession));

            // The file is removed once rendered. A later lookup for the same value finds nothing
            // once the deletion has completed, and then throws FileNotFoundException.
            PathHelper.TryAsyncDeleteFile(file.FullName);

            var tm = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            return new TemplateShablonDto
            {
                Page = page,
                Type = viewType.ToString(),
                TemplateConvert = TemplateManagerHelper.GetTemplateConvert(tm, workbook)
            };
        }

        /// <summary>
        /// Loads the file into a workbook with the system style and renders it in template-manager
        /// mode. That mode is forced even when the caller set otherwise. The file name in the reply
        /// is the bare name from the path.
        /// </summary>
        private async Task<TemplateShablonDto> OpenAsync(RazorViewRendererParams param, string fullName, CancellationToken cancellationToken)
        {
            var workbook = Helper.CreateWorkbook();
            Helper.SetSystemStyle(workbook);
            await workbook.LoadDocumentAsync(fullName, cancellationToken);
            param.WorkBook = workbook;
            param.IsTemplateManager = true;

            var tm = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            var page = await m_razorViewRenderer.RenderWorkbook(param);
            var res = TemplateManagerHelper.GetTemplateConvert(tm, workbook);

            return new TemplateShablonDto
            {
                FileName = new FileInfo(fullName).Name,
                Page = page,
                Type = nameof(RazorViewType.Spreadsheet),
                TemplateConvert = res
            };
        }

        /// <summary>
        /// Both paths are made absolute and stripped of trailing separators. The path counts as
        /// inside when it equals the root or starts with the root plus a separator, compared
        /// ordinally. With root /data/u1, /data/u1/a.xlsx is inside, /data/u10/a.xlsx is not, and
        /// /data/u1/../u2/x normalizes to /data/u2/x and is not.
        /// </summary>
        private static bool IsWithinDirectory(string baseDir, string path)
        {
            var root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(baseDir));
            var full = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
            // A bare root such as C:\ keeps its separator after trimming, so one is appended only
            // when it is missing.
            var prefix = root.EndsWith(Path.DirectorySeparatorChar) ? root : root + Path.DirectorySeparatorChar;
            return full.Equals(root, StringComparison.Ordinal) || full.StartsWith(prefix, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns the loaded workbook and its path only when exactly one file matches the id. Two
        /// matches, such as id.xlsx and id.bak, give null, just as none do. The caller receives the
        /// open workbook.
        /// </summary>
        private Tuple<Workbook, string> GetTemplate(string templateId)
        {
            var upu = PathProvider.UserPhysical(m_userSession);
            var sd = new DirectoryInfo(upu);
            var tfiles = sd.GetFiles(templateId + ".*", SearchOption.AllDirectories)
                .Where(f => IsWithinDirectory(sd.FullName, f.FullName)).ToArray();
            if (!(tfiles.Length == 1))
            {
                return null;
            }
            var templatePath = tfiles[0].FullName;
            var book = Helper.CreateWorkbook();
            Helper.SetSystemStyle(book);
            book.LoadDocument(templatePath);

            return new Tuple<Workbook, string>(book, templatePath);
        }

        /// <summary>
        /// A negative indx appends the new group after the last one. Zero anchors the header at A1,
        /// and other values use the preceding group's header and end rows. If the sheet fails to
        /// parse, the method returns without changes.
        /// </summary>
        private async Task InsertGroupInTemplate(int indx, int groupNumber, Worksheet sheet, Workbook book, CancellationToken cancellationToken)
        {
            var tm = m_templateModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);

            var res = tm.ParseSheet(book, false, true, false);

            if (!string.IsNullOrEmpty(res))
            {
                return;
            }

            var range = indx < 0 ? tm.TemplateDataRange : tm.TemplateGroupEndRanges[indx];
            if (range == null)
            {
                await ChooseBox.ShowAsync("Не найдено поле '^ Данные'", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error, cancellationToken); // не переводить
                return;
            }

            // Two empty, uncoloured rows go in below the anchor, followed by the border and the
            // end label for groupNumber. These end rows are inserted first: they lie below the
            // data row, so the header anchors above keep their parsed positions.
            range = range.Offset(1, 0);
            range.Insert(InsertCellsMode.EntireRow);
            TemplateManagerHelper.RowColorClear(range);
            range.Insert(InsertCellsMode.EntireRow);
            TemplateManagerHelper.RowColorClear(range);

            var range2 = range.Offset(2, 0);
            TemplateManagerHelper.RowBorder(tm, range2, range);

            TemplateManagerHelper.InsertGroupEnd(range, groupNumber);

            // For indx below zero the header rows go below the last group header, so the new group
            // nests inside the existing ones.
            range = indx < 0 ? tm.TemplateGroupElementRange.Last() : (indx == 0 ? sheet.Range["A1"] : tm.TemplateGroupElementRange[indx - 1]);
            if (range == null)
            {
                await ChooseBox.ShowAsync("Не найдено поле '^ Шапка группы №" + groupNumber + "':", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error, cancellationToken); // не переводить
                return;
            }

            range = range.Offset(1, 0);
            range.Insert(InsertCellsMode.EntireRow);
            TemplateManagerHelper.RowColorClear(range);
            range.Insert(InsertCellsMode.EntireRow);
            TemplateManagerHelper.RowColorClear(range);

            // The border reaches from column A of the row above the anchor header down to the
            // newly inserted rows.
            range2 = (indx < 0 ? tm.TemplateGroupElementRange.Last() : tm.TemplateGroupElementRange[indx]).Offset(-1, 0);
            range2 = sheet[range2.TopRowIndex, 0];
            TemplateManagerHelper.RowBorder(tm, range2, range);

            range = sheet.Cells["B1"];
            // B1 takes the parsed group count plus one. The closing parse then updates the model
            // for the next insertion.
            range.Value = tm.TemplateGroupCount + 1;

            tm.ParseSheet(book, false, true, false);
        }
    }
}
