/*
 * Builds report print tasks for documents and hands them to a long-running print service. Both
 * public methods first get a PrintOutcome from BasePrintProvider for the user's report folder.
 * They then stop early if any template is not a base one. Otherwise they adjust the outcome's task
 * arguments and wrap the outcome, parameter dictionary and link sets in a PrintServiceParam for
 * IPrintProvider.LongPrint. PrintDoc lets the caller's DTO, format string and save flag shape the
 * output. PrintDocToArchive always produces PDF batch output with archive-specific settings.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto;
using System.Data;
using ModelUtils = Allabex.Core.WebNext.Models.Utils.Utils;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// Провайдер для печати документов.
    /// </summary>
    public class PrintDocProvider
    {
        /// <summary>
        /// Gives access to the current UserSession, which supplies the report folder, the data
        /// source and the archive temp directory.
        /// </summary>
        private readonly IUserSessionAccessor _userSessionAccessor;
        /// <summary>
        /// Runs the finished print request as a long task.
        /// </summary>
        private readonly IPrintProvider _printProvider;
        /// <summary>
        /// Builds the PrintOutcome from templates, links and data before any parameters are
        /// adjusted.
        /// </summary>
        private readonly BasePrintProvider _basePrintProvider;

        /// <inheritdoc cref="IUserSessionAccessor.UserSession"/>
        private UserSession UserSession => _userSessionAccessor.UserSession;

        /// <summary>
        /// Конструктор провайдера для печати документов.
        /// </summary>
        public PrintDocProvider(IUserSessionAccessor userSessionAccessor, IPrintProvider printProvider, BasePrintProvider basePrintProvider)
        {
            _userSessionAccessor = userSessionAccessor;
            _printProvider = printProvider;
            _basePrintProvider = basePrintProvider;
        }

        /// <summary>
        /// Данные для печати документа.
        /// </summary>
        /// <param name="sna">Аргументы печати.</param>
        /// <param name="links">Набор строк LINK для печати множества документов (множество документов, где каждый документ является набором строк LINK документа).</param>
        /// <param name="objDictionary">Словарь параметров с значениями.</param>
        /// <param name="dsData">Исходные используемые данные.</param>
        /// <param name="format">формат вывода готового документа.</param>
        /// <param name="printIncomeDocs">Признак печати входящих документов.</param>
        /// <param name="allowPrintWithoutData">Разрешение печати без данных.</param>
        /// <param name="linkTemplate">Значение внутреннего идентификатора (LINK) шаблона печати.</param>
        /// <param name="printAttr">Атрибут печати.</param>
        /// <param name="saveReport">Признак необходимости сохранения</param>
        /// <param name="reportTaskParametersDto">Объект, карта связи задачи на формирование печати и параметр.</param>
        /// <param name="polling">Опрос через заданный интервал времени.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public async Task<LongTaskInfo> PrintDoc(ShablonNameArgs sna, List<string[]> links, SerializableStringDictionary objDictionary, DataSet dsData, string format, bool printIncomeDocs = default, bool allowPrintWithoutData = default, int? linkTemplate = default, string printAttr = default, bool saveReport = default, ReportTaskParametersDto reportTaskParametersDto = default, bool polling = default, CancellationToken cancellationToken = default)
        {
            // The user's report generation folder is passed on to the outcome builder.
            var folder = PathProvider.UserRepGenPhysical(UserSession);
            var isSavePrim = reportTaskParametersDto?.IsSavePrim;
            var note = reportTaskParametersDto?.Note;
            // The note replaces the print title only when saving the note is requested and the
            // note has visible text, so a blank note never blanks the title passed to LongPrint.
            if (isSavePrim is true && !string.IsNullOrWhiteSpace(note))
                sna.Title = note;

            var printOutcome = await _basePrintProvider.GetPrintOutcomeAsync(sna, links, objDictionary, dsData, folder, linkTemplate, printAttr, cancellationToken);

            // These flags are copied onto the outcome after it is built, so the outcome builder
            // never sees them.
            printOutcome.PrintIncomeDocs = printIncomeDocs;
            printOutcome.AllowPrintWithoutData = allowPrintWithoutData;

            // A null or -1 template link means no explicit template was chosen.
            if (linkTemplate is null or -1)
            {
                // With no chosen template, a first table of several rows and an empty template
                // list return the data table itself as the completed result. For example, 3 rows
                // and Templates.Count == 0 return the table. A null Templates list compares as
                // false and falls through to printing.
                if (printOutcome.DataTemplate?.Tables.Count > 0 && printOutcome.DataTemplate?.Tables[0].Rows.Count > 1 &&
                    printOutcome.Templates?.Count == 0)
                {
                    return new() { Completed = true, Result = printOutcome.DataTemplate };
                }
            }

            // A non-null result means a non-base template was found; it is returned as the
            // completed task result and nothing is printed.
            var check2 = CheckTemplatesIsBase(printOutcome);
            if (check2 is not null)
                return new() { Completed = true, Result = check2 };

            var taskArgs = printOutcome.TaskArguments;
            var reportBaseParameters = taskArgs.ReportBaseParameters;
            // Each DTO value overrides the outcome's default only when it is non-null. The note is
            // applied whenever it is non-null, even if IsSavePrim is false or the note is
            // whitespace.
            if (reportTaskParametersDto is not null)
            {
                reportBaseParameters.GroupToOneFile = reportTaskParametersDto.GroupToOneFile ?? reportBaseParameters.GroupToOneFile;
                reportBaseParameters.FileNameMask = reportTaskParametersDto.FileNameMask ?? reportBaseParameters.FileNameMask;
                reportBaseParameters.Viewer = reportTaskParametersDto.Viewer ?? reportBaseParameters.Viewer;
                reportBaseParameters.ReportFormat = reportTaskParametersDto.ReportFormat ?? reportBaseParameters.ReportFormat;
                reportBaseParameters.IsSavePrim = isSavePrim ?? reportBaseParameters.IsSavePrim;
                reportBaseParameters.Note = note ?? reportBaseParameters.Note;
                taskArgs.TaskOnReportGenerateComplete = reportTaskParametersDto.TaskOnReportGenerateComplete ?? taskArgs.TaskOnReportGenerateComplete;
                taskArgs.TaskParamsOnReportGenerateComplete = reportTaskParametersDto.TaskParamsOnReportGenerateComplete ?? taskArgs.TaskParamsOnReportGenerateComplete;
            }

            // The format string is applied after the DTO, so it wins over the DTO's ReportFormat
            // and Viewer. Matching ignores case, so "GetPdf" and "getpdf" act the same.
            if (format is not null)
            {
                switch (format.ToLower())
                {
                    case "editor":
                        reportBaseParameters.ReportFormat = ReportFormatEnum.RichEdit;
                        break;

                    case "gethtml":
                        reportBaseParameters.ReportFormat = ReportFormatEnum.HTML;
                        reportBaseParameters.Viewer = Viewer.CustomViewerReport;
                        break;

                    case "getpdf":
                        reportBaseParameters.ReportFormat = ReportFormatEnum.Pdf;
                        reportBaseParameters.Viewer = Viewer.CustomViewerReport;
                        break;

                    default:
                        // Any other non-empty format is converted to ReportFormatEnum with
                        // EnumUtils.ConvertToEnum.
                        if (!ModelUtils.IsStringEmpty(format))
                            reportBaseParameters.ReportFormat = EnumUtils.ConvertToEnum<ReportFormatEnum>(format);

                        break;
                }
            }

            // A document code already set on the parameters is kept; the outcome's code only fills
            // an empty one.
            if (string.IsNullOrEmpty(reportBaseParameters.DocumentCode))
            {
                reportBaseParameters.DocumentCode = printOutcome.Code;
            }

            // This is the last cancellation check before the request is built and handed off.
            cancellationToken.ThrowIfCancellationRequested();
            var druk = new PrintServiceParam(PrintTypeEnum.vstPrinterDoc, _userSessionAccessor.UserSession.DataSource);

            druk.PrintOutcome = printOutcome;
            druk.Dictionary = objDictionary;
            druk.Links2 = links;

            // Saving overrides any completion task set from the DTO and forces the custom viewer,
            // even after a format choice such as "editor". It also creates storage parameters if
            // none exist.
            if (saveReport)
            {
                taskArgs.TaskOnReportGenerateComplete = "Meta.Report.Save";
                taskArgs.StorageParam ??= new BatchPrimaryServiceReport();

                // Обновляем параметры сервиса печати.
                taskArgs.ReportBaseParameters.Viewer = Viewer.CustomViewerReport;
                druk.Flags.IsSavedReports = true;
            }

            // The (possibly note-derived) title names the long task; polling and cancellation are
            // passed through unchanged.
            return await _printProvider.LongPrint(druk, sna.Title, polling, cancellationToken);
        }

        /// <summary>
        /// Печать документов в формате PDF для отправки в архив.
        /// </summary>
        public async Task<object> PrintDocToArchive(ShablonNameArgs sna, List<string[]> links, SerializableStringDictionary objDictionary, DataSet dsData, int? linkTemplate = default, string printAttr = default, bool saveReport = default, bool polling = default, CancellationToken cancellationToken = default)
        {
            // The outcome is built the same way as in PrintDoc, but no DTO, format or
            // incoming-document flags are involved.
            var folder = PathProvider.UserRepGenPhysical(UserSession);
            var printOutcome = await _basePrintProvider.GetPrintOutcomeAsync(sna, links, objDictionary, dsData, folder, linkTemplate, printAttr, cancellationToken);

            // A non-base template ends the call and its check object is returned instead of a
            // task, which is why the method returns object.
            var check = CheckTemplatesIsBase(printOutcome);
            if (check is not null)
                return check;

            var taskArgs = printOutcome.TaskArguments;
            var reportBaseParameters = taskArgs.ReportBaseParameters;
            // Output goes to a temp directory keyed by this task's id, so parallel archive jobs
            // get separate folders.
            reportBaseParameters.OutputDir = PathProvider.GetEcardTempDirectory(UserSession, reportBaseParameters.TaskId.ToString());
            reportBaseParameters.ReportFormat = ReportFormatEnum.Pdf;
            if (string.IsNullOrEmpty(reportBaseParameters.DocumentCode))
            {
                reportBaseParameters.DocumentCode = printOutcome.Code;
            }
            reportBaseParameters.ObjectCode = printOutcome.ObjectCode;
            reportBaseParameters.VariantLink = printOutcome.LinkVariant;
            taskArgs.TaskType = ReportTaskTypeEnum.Batch;
            reportBaseParameters.Viewer = Viewer.CustomViewerReport;
            reportBaseParameters.IsArchive = true;

            // Storage parameters are always replaced here, unlike PrintDoc, which only creates
            // them when saving.
            taskArgs.StorageParam = new BatchPrimaryServiceReport();
            // Existing correction-field mappings from the outcome are reused and extended rather
            // than discarded.
            var corrFields = taskArgs.ReportData.EodParameters?.CorrFields ?? new Dictionary<string, string>();

            switch (reportBaseParameters.DocumentCode)
            {
                // This document type maps link and number to the _r columns. An existing entry
                // for either key is replaced.
                case "DOCUMENTS_X700116":
                    corrFields["link"] = "link_r";
                    corrFields["number"] = "number_r";
                    break;

                default:
                {
                    // Outside the special document type, link maps to itself unless link or link1
                    // is already mapped, and number is added only if absent. Example:
                    // {"link1":"x"} becomes {"link1":"x","number":"number"}.
                    if (!corrFields.ContainsKey("link") && !corrFields.ContainsKey("link1"))
                        corrFields.Add("link", "link");

                    corrFields.TryAdd("number", "number");
                    break;
                }
            }

            // A new EodParameters object replaces the old one, so only CorrFields and FileShablon
            // carry over; any other settings it held fall back to defaults. The file name template
            // refers to {link}.
            taskArgs.ReportData.EodParameters = new()
            {
                CorrFields = corrFields,
                FileShablon = "'Вложение'+{link}+'%N'"
            };

            // Saving makes the archive send the completion task run after generation.
            if (saveReport)
            {
                taskArgs.TaskOnReportGenerateComplete = "SendFilesToArchive";
                taskArgs.StorageParam ??= new BatchPrimaryServiceReport();
                taskArgs.ReportBaseParameters.Viewer = Viewer.CustomViewerReport;
            }

            cancellationToken.ThrowIfCancellationRequested();
            var druk = new PrintServiceParam(PrintTypeEnum.vstPrinterDoc, UserSession.DataSource)
            {
                PrintOutcome = printOutcome,
                Dictionary = objDictionary,
                Links2 = links
            };
            return await _printProvider.LongPrint(druk, sna.Title, polling, cancellationToken);
        }

        /// <summary>Проверка шаблонов печати на то, являются ли они базовыми.</summary>
        private static object CheckTemplatesIsBase(PrintOutcome printOutcome)
        {
            var template = printOutcome.Templates?.FirstOrDefault(match => !match.IsBase);
            // Returns the first template whose IsBase is false as an anonymous object with its
            // name, or null when there are no templates or all are base.
            return template is not null ? new { template.Name, IsBase = true } : default;
        }
    }
}
