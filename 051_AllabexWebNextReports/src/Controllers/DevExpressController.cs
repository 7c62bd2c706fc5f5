/*
 * Backs the DevExpress spreadsheet and rich-text editors for report files. It finds a report file
 * in the user's generated-reports or uploads folder, or downloads it from the service, and renders
 * it to editor markup through the Razor renderer. Callback requests from the editors go to the
 * DevExpress request processor and document manager. An open spreadsheet is found again from the
 * client's work-session id, so it can be closed, printed as PDF, exported or saved. Saves are
 * written to a user folder first and then uploaded, either as a single file or through the
 * primary-service batch, whose result decides between an HTML protocol and a list of documents to
 * sign.
 */
using System.Text;
using System.Web;

using DevExpress.AspNetCore.RichEdit;
using DevExpress.AspNetCore.Spreadsheet;
using DevExpress.Drawing;
using DevExpress.JavaScriptParser.Errors;

using DevExpress.Spreadsheet;
using DevExpress.Utils.Export;

using DevExpress.Web.ASPxSpreadsheet;
using DevExpress.Web.Office;
using DevExpress.Web.Office.Internal;

using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Export;
using DevExpress.XtraSpreadsheet.Export.Html;
using DevExpress.XtraSpreadsheet.Formats.OpenXml;
using DevExpress.XtraSpreadsheet.Layout;

using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.Core.Utils;
using Allabex.Reports.Configs;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DXProvider.Extentions;

using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Helper;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Extensions;
using Allabex.WebNext.Reports.Services;
using Allabex.Templates.Configuration;
using Allabex.Meta.DomainModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using DocumentFormat = DevExpress.XtraRichEdit.DocumentFormat;

namespace Allabex.WebNext.Reports.Controllers
{
    /// <summary>
    /// Each action reaches the current user through UserSession, and PathProvider uses that session
    /// to choose the user's physical folders.
    /// </summary>
    public class DevExpressController : BaseController<DevExpressController>
    {
        /// <summary>
        /// Resolved per data source and used only when a spreadsheet is saved back to its linked
        /// documents.
        /// </summary>
        private readonly ModelProvider<ReportEditModelDX> m_reportEditModelDxProvider;
        /// <summary>
        /// Resolved per data source to run the batch save of primary-service report arguments.
        /// </summary>
        private readonly ModelProvider<PrimaryServiceModel> m_primaryServiceModelProvider;

        /// <summary>
        /// Uploads a local file and returns the storage path that is handed back to the client.
        /// </summary>
        private readonly IImagesListProvider m_imagesListProvider;

        /// <summary>
        /// Downloads a service file into the user's uploads folder so it can be rendered locally.
        /// </summary>
        private readonly ImagesLoaderProvider m_imagesLoaderProvider;

        /// <summary>
        /// Turns a physical file path plus renderer params into editor markup.
        /// </summary>
        private readonly IRazorViewRenderer m_razorViewRenderer;

        public DevExpressController(
            IUserSessionAccessor userSessionAccessor,
            ILoggerFactory loggerFactory,
            IRazorViewRenderer razorViewRenderer,
            IImagesListProvider imagesListProvider,
            ImagesLoaderProvider imagesLoaderProvider,
            ModelProvider<ReportEditModelDX> reportEditModelDxProvider,
            ModelProvider<PrimaryServiceModel> primaryServiceModelProvider
        ) : base(loggerFactory, userSessionAccessor)
        {
            m_razorViewRenderer = razorViewRenderer;

            m_imagesListProvider = imagesListProvider;

            m_imagesLoaderProvider = imagesLoaderProvider;

            m_reportEditModelDxProvider = reportEditModelDxProvider;

            m_primaryServiceModelProvider = primaryServiceModelProvider;
        }

        #region Open methods

        /// <summary>
        /// A name that matches nothing gives an empty path. File.Exists is false for an empty path,
        /// so the client gets 404 with an empty body.
        /// </summary>
        public async Task<ActionResult<string>> OpenExcelView([FromBody] MKSRenderRequestDto requestDto)
        {
            var physicalPath = GetFileByName(requestDto.Name);

            if (System.IO.File.Exists(physicalPath))
            {
                return await m_razorViewRenderer.RenderDocument(physicalPath,
                    new RazorViewRendererParams(UserSession)
                    {
                        UseSaveReports = requestDto.UseSaveReports,
                        UseSavePrim = requestDto.UseSavePrim,
                    });
            }

            return NotFound(string.Empty);
        }

        /// <summary>
        /// Unlike OpenExcelView, this passes the path to the renderer without checking it, so an
        /// unmatched name reaches the renderer as an empty string.
        /// </summary>
        public async Task<ActionResult<string>> OpenDocView([FromBody] MKSRenderRequestDto requestDto)
        {
            var physicalPath = GetFileByName(requestDto.Name);
            return await m_razorViewRenderer.RenderDocument(physicalPath,
                new RazorViewRendererParams(UserSession)
                {
                    UseSaveReports = requestDto.UseSaveReports,
                    UseSavePrim = requestDto.UseSavePrim,
                });
        }

        /// <summary>
        /// Returns the first existing path built from the name, or an empty string when the name is
        /// empty or matches no file.
        /// </summary>
        private string GetFileByName(string name)
        {
            var repPhisicalPaths = new List<string>
            {
                PathProvider.UserRepGenPhysical(UserSession, Logger),
                PathProvider.GetUserPhysicalUploads(UserSession)
            };

            // An empty request name falls back to the route's id value, which may itself be null.
            name = string.IsNullOrEmpty(name) ? RouteData.Values["id"]?.ToString() : name;

            // Invalid file-name characters are replaced before the name is joined to a folder.
            name = UtilsFile.ReplaceInvalidCharacters(name);

            if (!string.IsNullOrEmpty(name))
            {
                // The order of the list matters: a file that exists in both folders resolves to
                // the generated-reports copy.
                foreach (var path in repPhisicalPaths)
                {
                    var phisicalPath = Path.Combine(path, name);

                    if (System.IO.File.Exists(phisicalPath))
                    {
                        return phisicalPath;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Serves books_break_{id}.zip from the generated-reports folder; for example, id 42 gives
        /// books_break_42.zip.
        /// </summary>
        public async Task<ActionResult> GetFile(string id)
        {
            var dir = PathProvider.UserRepGenPhysical(UserSession, Logger);
            id = UtilsFile.ReplaceInvalidCharacters(id);
            var fileName = $"books_break_{id}.zip";
            var fullPath = Path.Combine(dir, fileName);

            if (!System.IO.File.Exists(fullPath))
            {
                return NotFound();
            }

            // All bytes are read before the delete is attempted, so the response no longer needs
            // the file. Once the delete succeeds, a repeat request for the same id gets 404.
            var filebytes = await System.IO.File.ReadAllBytesAsync(fullPath);
            PathHelper.TryAsyncDeleteFile(fullPath);
            return new FileContentResult(filebytes, "application/octet-stream") { FileDownloadName = fileName };
        }

        #endregion

        /// <summary>
        /// Closes the server-side document behind a spreadsheet work session. Any exception is
        /// logged and the client still gets 200 OK.
        /// </summary>
        public IActionResult CleanSession([FromBody] DxSessionRequestDto requestDto)
        {
            try
            {
                var dxwsid = requestDto.Dxwsid;

                if (!string.IsNullOrEmpty(dxwsid))
                {
                    // The spreadsheet is looked up from a client state that carries only the
                    // work-session id.
                    var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(new SpreadsheetClientState
                    {
                        SpreadsheetWorkSessionId = dxwsid
                    });

                    if (spreadsheet != null)
                    {
                        // A spreadsheet whose DocumentId is empty is left as it is.
                        if (!string.IsNullOrEmpty(spreadsheet.DocumentId))
                        {
                            DocumentManager.CloseDocument(spreadsheet.DocumentId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Ошибка при попытке закрыть документ");
            }

            return Ok();
        }
        
        /// <summary>
        /// Отдает документ в формате .pdf, если был произведен запрос на печать.
        /// Во всех остальных случаях вызывает логику по работе с документами по-умолчанию.
        /// </summary>
        /// <returns>
        /// Возвращает .pdf файл, если был произведен запрос на печать. Во всех остальных случаях возвращает
        /// результат выполнения логики по работе по-умолчанию.
        /// </returns>
        public IActionResult DxDocRequest()
        {
            var httpRequest = HttpContext.Request;
            // Only GET requests without a form body are checked for the print command; every other
            // request skips to the branches below.
            if (!httpRequest.HasFormContentType && httpRequest.Method == HttpMethods.Get)
            {
                var queryString = httpRequest.QueryString;
                var parameters = HttpUtility.ParseQueryString(queryString.ToString());
                // The print branch needs both a dxwsid value and CommandID equal to "w35". Any
                // other GET goes to DocumentRequestManager below.
                if (parameters["dxwsid"] != null && parameters["CommandID"] == "w35")
                {
                    // Поддержка печати документа в формате .pdf.

                    var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(new SpreadsheetClientState
                    {
                        SpreadsheetWorkSessionId = parameters["dxwsid"]
                    });
                    // A session that has expired or has no document gives 404 instead of an
                    // export.
                    if (spreadsheet?.Document == null)
                    {
                        return NotFound();
                    }

                    // The document's Description becomes the download name. When it is empty, the
                    // name is Document_ followed by the current day-month-year and
                    // hour-minute-second, plus .pdf.
                    var documentName = spreadsheet.Document.DocumentProperties.Description;

                    documentName = string.IsNullOrEmpty(documentName) ?
                        $"Document_{DateTime.Now:ddMMyyyy_HHmmss}.pdf" :
                        documentName + ".pdf";

                    byte[] exported;
                    try
                    {
                        using var ms = new MemoryStream();
                        // The PDF is built in memory with the print-dialog option set and images
                        // kept in their own format rather than converted to JPEG.
                        spreadsheet.Document.ExportToPdf(ms, new PdfExportOptions { ShowPrintDialogOnOpen = true, ConvertImagesToJpeg = false });
                        ms.Position = 0;
                        exported = ms.ToArray();
                    }
                    catch (Exception ex)
                    {
                        // When PDF export throws, only the active worksheet is exported again, as
                        // HTML with inline styles, UTF-8 text and embedded images.
                        Logger.LogError(ex, "Ошибка при экспорте в PDF");
                        using var ms = new MemoryStream();
                        var htmlOptions = new HtmlDocumentExporterOptions
                        {
                            CssPropertiesExportType = CssPropertiesExportType.Style,
                            Encoding = Encoding.UTF8,
                            EmbedImages = true,
                            SheetIndex = spreadsheet.Document.Worksheets.ActiveWorksheet.Index
                        };
                        spreadsheet.Document.ExportToHtml(ms, htmlOptions);
                        ms.Position = 0;
                        exported = ms.ToArray();
                        // The name follows the fallback format, so Report.pdf becomes Report.html.
                        documentName = Path.ChangeExtension(documentName, ".html");
                    }

                    // The exported bytes are wrapped in a DevExpress attachment response that is
                    // not marked as an attachment and autodetects its content type; its result and
                    // content type then fill the FileContentResult.
                    var responseFileInfo = new ResponseFileInfo(documentName, exported)
                    {
                        AsAttachment = false
                    };
                    var response = new AttachmentDocumentHandlerResponse
                    {
                        ContentEncoding = Encoding.UTF8,
                        ResponseFile = responseFileInfo,
                        AutodetectContentType = true
                    };

                    return new FileContentResult(response.GetResponseResult() as byte[], response.GetContentType());
                }

                // GET requests that are not the print command are passed, with their query values,
                // to the document manager. Only an attachment response is returned here; anything
                // else falls through.
                var handlerResponse = DocumentRequestManager.ProcessRequest(httpRequest, parameters);
                if (handlerResponse is AttachmentDocumentHandlerResponse)
                {
                    return new FileContentResult(handlerResponse.GetResponseResult() as byte[], handlerResponse.GetContentType());
                }
            }

            // Both non-GET requests without a form and GET requests whose manager response was not
            // an attachment reach this point; they go to the spreadsheet request processor.
            if (!httpRequest.HasFormContentType)
            {
                return SpreadsheetRequestProcessor.GetResponse(HttpContext);
            }

            // Form posts go to the document manager with the form values. A non-null result is
            // returned as text content with its own content type, and a null result gives 404.
            var response2 = DocumentRequestManager.ProcessRequest(httpRequest, httpRequest.Form);
            if (response2 != null)
            {
                return new ContentResult { Content = response2.GetResponseResult().ToString(), ContentType = response2.GetContentType() };
            }

            return NotFound();
        }
        public IActionResult DxRicheditExport(string base64, string fileName, DocumentFormat format)
        {
            var data = Convert.FromBase64String(base64);
            return Ok();
        }
        /// <summary>
        /// Converts a base64 rich-text document to PDF for the pdf format and to HTML with embedded
        /// images for any other format, and returns it as a download.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> ExportRichedit(string base64, string name, ReportFormatEnum format = ReportFormatEnum.pdf)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return BadRequest();
            }

            if (!string.IsNullOrEmpty(base64))
            {
                // Only the file-name part of name is kept and its extension becomes the enum name;
                // for example, ../x/Report.docx with pdf gives Report.pdf.
                name = Path.GetFileName(name);
                name = Path.ChangeExtension(name, format.ToString());
                var buffer = Convert.FromBase64String(base64);
                using var richedit = new RichEditDocumentServer();
                richedit.LoadDocument(buffer);
                using var stream = new MemoryStream();
                byte[] bytes;
                if (format == ReportFormatEnum.pdf)
                {
                    
                    await richedit.ExportToPdfAsync(stream, new PdfExportOptions { ConvertImagesToJpeg = false });
                    stream.Position = 0;
                    bytes = stream.ToArray();
                }
                else
                {
                    richedit.Options.Export.Html.EmbedImages = true;
                    bytes = richedit.SaveDocument(DocumentFormat.Html);
                }
                return File(bytes, "application/octet-stream", name);
            }
            return BadRequest();
        }

        /// <summary>
        /// Picks the file to render, renders the first match, and reports problems through Error
        /// instead of throwing.
        /// </summary>
        public async Task<RenderDocumentResultDto> RenderDocument([FromBody] MKSRenderRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                var id = requestDto.Id;
                var mode = requestDto.Mode ?? ReportEditMode.None;
                string[] files;
                // Files come from the service in OD mode or when the id starts with UPLOADS in any
                // case. When mode is not OD, a null id throws here and the generic catch returns
                // its message.
                if (mode == ReportEditMode.OD || id.ToUpper().StartsWith("UPLOADS"))
                {
                    var savePlace = PathProvider.GetUserPhysicalUploads(UserSession);
                    // Item1 of the download result is the local path; an empty path means nothing
                    // was downloaded.
                    var downloadResult = await m_imagesLoaderProvider.DownloadFileAsync(id, savePlace, cancellationToken);
                    var lPath = downloadResult.Item1;//скачанный файл
                    if (string.IsNullOrEmpty(lPath))
                    {
                        return new RenderDocumentResultDto { Error = $"Не удалось скачать с сервиса файл <br> [{id}]." };
                    }
                    
                    var name = Path.GetFileName(lPath);
                    // ViewBag.Title is set only on the download branch.
                    ViewBag.Title = name;
                    files = new string[] { lPath };
                }
                else
                {
                    var dirPath = PathProvider.UserRepGenPhysical(UserSession, Logger);
                    // Matches {id}.* in the generated-reports folder and keeps a match only if its
                    // full path stays inside that folder.
                    files = Directory.GetFiles(dirPath, $"{id}.*")
                        .Where(f => IsInsideDirectory(dirPath, f))
                        .ToArray();
                }
                // When several files match, for example 5.xlsx and 5.pdf, the first one
                // Directory.GetFiles returns is used; the list is not sorted here.
                if (files.Length > 0)
                {
                    var filePath = files[0];
                    if (System.IO.File.Exists(filePath))
                    {
                        var document = await m_razorViewRenderer.RenderDocument(filePath,
                            new RazorViewRendererParams(UserSession)
                            {
                                Mode = mode,
                                UseSaveReports = requestDto.UseSaveReports,
                                UseSavePrim = requestDto.UseSavePrim,
                            });
                        return new RenderDocumentResultDto { Page = document };
                    }
                }
            }
            catch (System.IO.FileFormatException ex)
            {
                //Возможно неизвестный формат 
                if (ex.SourceUri != null)
                {
                    // A format error that carries a source URI returns only the URI's last segment
                    // as File, instead of a page or an error.
                    return new RenderDocumentResultDto { File = ex.SourceUri.Segments.LastOrDefault() };
                }
                return new RenderDocumentResultDto { Error = ex.Message };
            }
            catch (Exception ex)
            {
                return new RenderDocumentResultDto { Error = ex.Message };
            }
            // Reached when no file matched or the chosen file no longer exists.
            return new RenderDocumentResultDto { Error = "Файл на найден" };
        }

        /// <summary>
        /// Compares full paths: the file counts as inside when the relative path neither starts
        /// with .. nor is rooted. For example, base /r with /r/a.xlsx gives a.xlsx (inside), and
        /// with /x/a.xlsx gives ../x/a.xlsx (outside). A file on another drive gives a rooted path
        /// and counts as outside.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string filePath)
        {
            var relative = Path.GetRelativePath(Path.GetFullPath(baseDir), Path.GetFullPath(filePath));
            return relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
                && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
                && !Path.IsPathRooted(relative);
        }

        /// <summary>
        /// Saves a copy of the open spreadsheet under the user's spreadsheets folder, creating the
        /// folder on first use, and returns the saved name without its extension.
        /// </summary>
        public object SaveSpreadsheetCore(SpreadsheetClientState spreadsheetState)
        {
            var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(spreadsheetState);
            if (spreadsheet == null)
            {
                return NotFound();
            }

            var ext = ".xlsx";

            // The file name comes from the custom document property keyed by the helper's
            // report-name name. A missing property or an empty value gives a new GUID.
            var fileName = spreadsheet.Document.DocumentProperties.Custom[Allabex.DXCellConvert.Helper.ReportEditReportNameParName]?.TextValue;
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = Guid.NewGuid().ToString();
            }

            // The extension is taken from the document Title, so a Title of Sales.xls saves as
            // .xls; without a Title, .xlsx is used.
            var title = spreadsheet.Document.DocumentProperties.Title;
            if (!string.IsNullOrEmpty(title))
            {
                ext = Path.GetExtension(title);
            }

            var dir = new DirectoryInfo(Path.Combine(PathProvider.UserPhysical(UserSession, Logger), "spreadsheets"));
            if (!dir.Exists)
            {
                dir.Create();
            }

            var path = Path.Combine(dir.FullName, Path.ChangeExtension(fileName, ext));

            spreadsheet.SaveCopy(path);

            // Only the base name is returned, for example the GUID for {guid}.xlsx.
            return new { Path = Path.GetFileNameWithoutExtension(path) };
        }

        /// <summary>
        /// Метод сохранения документа (открытого в редакторе) в сервис загрузок.
        /// Переодически вызывается через хук при открытии
        /// DevExpress\SpreadsheetEditors\Spreadsheet_Editor.cshtml или
        /// DevExpress\SpreadsheetEditors\RichEdit_Editor.cshtml.
        /// </summary>
        /// <param name="spreadsheetState">
        /// Параметр содержит состояние открытого документа в редакторе в виде следующей
        /// cтруктуры <see cref="SpreadsheetClientState"/>.
        /// </param>
        [HttpPost]
        public async Task<SpreadsheetSaveResultDto> SaveSpreadsheetCoreToService(SpreadsheetClientState spreadsheetState)
        {
            var result = new SpreadsheetSaveResultDto();
            // An invalid model state returns an empty result, not an error.
            if (!ModelState.IsValid)
            {
                return result;
            }

            var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(spreadsheetState);
            if (spreadsheet == null)
            {
                throw new SoftException("Сессия редактора завершена. Сохранение невозможно.");
            }

            // Documents rendered in Pril mode are saved as a standalone file and uploaded. All
            // other documents go through the primary-service batch below.
            var rendererParams = spreadsheet.Document.GetRendererParams();
            if (rendererParams != null)
            {
                if (rendererParams.Mode == ReportEditMode.Pril)
                {
                    return await SavePrilAsync(spreadsheet);
                }
            }

            var rootDirectory = new DirectoryInfo(PathProvider.UserRepGenPhysical(UserSession, Logger));
            var docModel = m_reportEditModelDxProvider.ResolveModel(this.DataSource);
            // Reads, with the report-edit model resolved for the controller's data source, the
            // arguments that link the document to its records. A null result means there is no
            // link, and the save stops.
            var psrArgs = await spreadsheet.Document.GetPrimaryServiceReportArguments(rootDirectory, docModel);
            if (psrArgs == null)
            {
                throw new SoftException("Сохранение невозможно. В файле отсутствует привязка к документу.");
            }

            // Отправляем документ в сервис загрузок.

            try
            {
                var uploaded = await SaveToUploadServicePrivate(psrArgs);

                // A result with no task state but with a protocol is sent back as HTML. The @error
                // placeholder in its body becomes an error block, or an empty string when the
                // trimmed error text is empty.
                if (uploaded.TaskState == null && uploaded?.Protocol != null)
                {


                    string tmp = "";
                    var atmp = uploaded.Error == null ? "" : uploaded.Error.ToString().Trim();
                    if (atmp.Length > 0) tmp = "<br><b>Ошибки при сохранении:</b></br>" + atmp;
                    uploaded.Protocol.HtmlBody = uploaded.Protocol.HtmlBody.Replace("@error", tmp);
                    result.HtmlResult = uploaded.Protocol;

                }
                else
                {
                    // Any other result is flagged for signing, and the documents to sign are sent
                    // back instead of a protocol.
                    uploaded.IsSign = true;
                    result.DocumentsForSign = DocumentsForSignDto.GetDocumentsForSign(uploaded);
                }

            }
            catch (Exception ex)
            {
                // Any exception in this block, including one from building the protocol, is
                // rethrown as a SoftException that wraps the cause.
                throw new SoftException("Ошибка при сохранении в ОД", ex);
            }

            return result;
        }
        /// <summary>
        /// Writes the document under its own name in the generated-reports folder, uploads that
        /// file, and returns the name with its storage path.
        /// </summary>
        private async Task<SpreadsheetSaveResultDto> SavePrilAsync(ASPxSpreadsheet spreadsheet)
        {
            var result = new SpreadsheetSaveResultDto();

            try
            {
                var dir = new DirectoryInfo(PathProvider.UserRepGenPhysical(UserSession, Logger));


                var documentName = spreadsheet.GetDocumentName();

                var path = Path.Combine(dir.FullName, documentName);

                spreadsheet.Document.SaveDocument(path);

                result.Name = documentName;
                result.FileStoragePath = await m_imagesListProvider.UploadFileAsync(path).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, nameof(SavePrilAsync));
                // The cause is logged, but the thrown message carries only fixed text.
                throw new SoftException("Не удалось сохранить изменения в приложении.");
            }

            return result;
        }

        /// <summary>
        /// Decodes the base64 document and writes it into a new GUID folder as RTF or plain text,
        /// choosing by the name. The written file is then uploaded, and its description or a 404 is
        /// returned.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<FileTransfer>> SaveRicheditCoreToService(string base64, string name)
        {
            string path;
            DocumentFormat format;
            (path, format) = GetRicheditSaveNameFormat(name);
            var data = Convert.FromBase64String(base64);
            using (DevExpress.XtraRichEdit.RichEditDocumentServer sf = new DevExpress.XtraRichEdit.RichEditDocumentServer())
            {
                using (MemoryStream stream = new MemoryStream(data))
                {
                    sf.LoadDocument(stream);
                    sf.SaveDocument(path, format);
                    // The upload runs while the document server and the stream are still open,
                    // because the return sits inside both using blocks.
                    return await SaveToUploadServicePrivate(path);
                }
            }
        }

        /// <summary>
        /// Метод загрузки документа в требуемом формате.
        /// Вызывается со страницы в DevExpress\SpreadsheetEditors\Spreadsheet_Editor.cshtml
        /// с формой конвертации <see cref="DevExpress.Web.ASPxSpreadsheet.ASPxSpreadsheet"/>.
        /// По умолчанию открывается нативные инструменты работы с документом |
        /// UploadControlDownloadButton_Click(s, e) | $.get({ url: '@Url.Action("DownloadAs", "DevExpress", new { format = null })' + type ..
        /// <remarks>
        /// Описание параметров метода описано https://docs.devexpress.com/Spreadsheet/403987/
        /// Создание-нового-хранилища-документов?p=netframework
        /// </remarks>
        /// </summary>
        /// <param name="spreadsheetState">
        /// Параметр содержит состояние открытого документа в редакторе в виде следующей
        /// cтруктуры <see cref="SpreadsheetClientState"/>.
        /// </param>
        public IActionResult DownloadAs(SpreadsheetClientState spreadsheetState, string format)
        {
            try
            {
                var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(spreadsheetState);
                var documentName = spreadsheet.GetDocumentName();
                var fileName = Path.GetFileNameWithoutExtension(documentName);

                // The format is trimmed of dots and lower-cased, so .PDF and pdf both choose the
                // PDF export. Null, blank or unknown values use the default export.
                format = string.IsNullOrWhiteSpace(format) ? string.Empty : (format ?? "").Trim('.').ToLower();

                switch (format)
                {
                    case "html":
                        // The HTML and PDF exports get the name without its extension, while the
                        // default export gets the full document name.
                        return spreadsheet.ExportToHtml(fileName);

                    case "pdf":
                        return spreadsheet.ExportToPdf(fileName);

                    default:
                        return spreadsheet.ExportToDefault(documentName);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and answered with a small error.txt file, not with an
                // error status.
                Logger.LogError(ex, ex.Message);
                return File(Encoding.UTF8.GetBytes("spreadsheet export exception"), "text/plain", "error.txt");
            }
        }

        /// <summary>
        /// Builds the save path in a new GUID-named folder under the user folder. Names ending in
        /// .rtf get Rtf, and all others get PlainText.
        /// </summary>
        private Tuple<string, DocumentFormat> GetRicheditSaveNameFormat(string name)
        {
            string path;
            if (string.IsNullOrEmpty(name))
            {
                // With no name, a GUID-named .rtf file is used, so the format is Rtf.
                path = $"{Guid.NewGuid()}.rtf";
            }
            else
            {
                name = PathProvider.GetFileNamePlatformSafe(name);
                // After the name is made platform-safe, the part up to the first underscore is
                // dropped, so 12_report_final.rtf becomes report_final.rtf. A name without an
                // underscore gives an empty string, so the path is the folder itself and the
                // format is PlainText.
                var splitted = name.Split("_");
                path = string.Join("_", splitted, 1, splitted.Length - 1);
            }
            DocumentFormat format = System.IO.Path.GetExtension(path).ToLower() == ".rtf" ? DocumentFormat.Rtf : DocumentFormat.PlainText;


            // A fresh folder for each save keeps saves with the same name apart.
            var dirName = Guid.NewGuid().ToString();
            var dir = new DirectoryInfo(Path.Combine(PathProvider.UserPhysical(UserSession, Logger), dirName));
            if (!dir.Exists)
            {
                dir.Create();
            }
            return Tuple.Create(Path.Combine(dir.FullName, path), format);
        }
        /// <summary>
        /// Returns 404 for a missing file. Otherwise it uploads the file and describes it by name,
        /// storage path and byte length.
        /// </summary>
        private async Task<ActionResult<FileTransfer>> SaveToUploadServicePrivate(string phisPath)
        {
            var file = new FileInfo(phisPath);
            if (!file.Exists)
            {
                return NotFound();
            }
            var uri = await m_imagesListProvider.UploadFileAsync(file.FullName)
                .ConfigureAwait(false);
            return new FileTransfer
            {
                Name = file.Name,
                FileName = file.Name,
                FileStoragePath = uri,
                Size = file.Length
            };

        }


        /// <summary>
        /// Puts all arguments into a single batch item with default params, tags the batch with the
        /// session's data source and a fixed save object code, and saves it while reporting
        /// progress through SignalR_Progress.
        /// </summary>
        private async Task<ReportManager.BatchPrimaryServiceReport> SaveToUploadServicePrivate(List<PrimaryServiceReportArguments> psrArgs, CancellationToken cancellationToken = default)
        {

            var model = m_primaryServiceModelProvider.ResolveModel(UserSession.DataSource);


            var bpsr = new ReportManager.BatchPrimaryServiceReport { ShowComment = true, DataSource = UserSession.DataSource, SaveObjectCode = "DOCUMENT_MODE_PRIMARY_IMAGE" };
            bpsr.List.Add(new ReportManager.BatchPrimaryServiceReportItem
            {
                Items = psrArgs,
                Params = new ReportManager.PrimaryServiceReportParams()
            });

            var result = await model.SaveAsync(bpsr, SignalR_Progress, cancellationToken);
            return result;

        }
    }
}
