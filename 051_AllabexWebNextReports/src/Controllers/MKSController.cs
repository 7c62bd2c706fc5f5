/*
 * Serves the web spreadsheet and rich-text editors by finding report files, rendering them into
 * editor pages through the Razor renderer, passing editor callbacks to the spreadsheet request
 * machinery, and exporting or saving edited documents. File lookup goes through GetFileByName or
 * GetDocumentFilePath. These try a task subfolder or the user's folders first, then fall back to a
 * cached path or a download into the user's report folder. Saving a workbook depends on its
 * renderer mode: PrilMode saves the file and uploads it, and other modes build primary service
 * report arguments and send them as one batch through the primary service model. Single files are
 * uploaded through the images list provider and described as FileTransfer records. Editor state is
 * looked up by the work session id the client sends, so the spreadsheet actions depend on that
 * session still being open.
 */
using System.Data.Common;
using System.Web;
using MKS;
using MKS.Web;
using MKS.Web.Office;
using MKS.Web.Office.Internal;
using MKS.XtraSpreadsheet.Export;
using MKS.XtraSpreadsheet.Export.Html;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Utilities;
using Microsoft.AspNetCore.Http;
using Allabex.SKCellConvert;
using Allabex.SKCellConvert.Helpers;
using Allabex.WebNext.Reports.Extensions;
using Microsoft.AspNetCore.Mvc;
using MKS.AspNetCore.Spreadsheet;
using MKS.Drawing;
using MKS.Web.ASPxSpreadsheet;
using MKS.XtraPrinting;
using Allabex.Core.Web;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Core.Exceptions;
using Allabex.ReportGenerator;
using Allabex.Reports.Core.Enums;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Services;
using MKS.Spreadsheet;
using MKS.XtraRichEdit;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels;
using System.Text;
using DocumentFormat = MKS.XtraRichEdit.DocumentFormat;

namespace Allabex.WebNext.Reports.Controllers
{
    public class MKSController : BaseController
    {
        /// <summary>
        /// Resolved per data source when saving a workbook, to read the document binding stored
        /// inside it.
        /// </summary>
        private readonly ModelProvider<ReportEditModel> _reportEditModelMksProvider;
        /// <summary>
        /// Resolved for the session's data source to run the batch save of primary service reports.
        /// </summary>
        private readonly ModelProvider<PrimaryServiceModel> _primaryServiceModelProvider;
        /// <summary>
        /// Supplies the help model that fetches certificates and attaches them to a file in
        /// GetFileWithCertAsync.
        /// </summary>
        private readonly ModelProvider<IReportHelpModel> _reportHelpModelProvider;
        /// <summary>
        /// Uploads a local file and returns its storage path; used for single-file saves and for
        /// the PrilMode save.
        /// </summary>
        private readonly IImagesListProvider _imagesListProvider;
        /// <summary>
        /// Downloads a file by save path or image id into the user's report folder when it is not
        /// found there by name.
        /// </summary>
        private readonly ImagesLoaderProvider _imagesLoaderProvider;
        /// <summary>
        /// Turns a document file on disk into the HTML editor page sent back to the client.
        /// </summary>
        private readonly IRazorViewRenderer _razorViewRenderer;
        /// <summary>
        /// Holds per-client mappings from a document link to a stored path; read as the last
        /// fallback in GetDocumentFilePath.
        /// </summary>
        private readonly ICacheStorage _cacheStorage;

        public MKSController(
            BaseControllerDeps deps,
            ModelProvider<ReportEditModel> reportEditModelMksProvider,
            ModelProvider<PrimaryServiceModel> primaryServiceModelProvider,
            ModelProvider<IReportHelpModel> reportHelpModelProvider,
            IImagesListProvider imagesListProvider,
            ImagesLoaderProvider imagesLoaderProvider,
            IRazorViewRenderer razorViewRenderer,
            ICacheStorage cacheStorage
            ) : base(deps)
        {
            _reportEditModelMksProvider = reportEditModelMksProvider;
            _primaryServiceModelProvider = primaryServiceModelProvider;
            _reportHelpModelProvider = reportHelpModelProvider;
            _imagesListProvider = imagesListProvider;
            _imagesLoaderProvider = imagesLoaderProvider;
            _razorViewRenderer = razorViewRenderer;
            _cacheStorage = cacheStorage;
        }

        /// <summary>
        /// Resolves the named file and renders it with the caller's save flags only if it exists;
        /// an unresolved name comes back as an empty path, fails the existence check and gives 404
        /// with an empty body.
        /// </summary>
        public async Task<ActionResult<string>> OpenExcelView([FromBody] MKSRenderRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var phisPath = GetFileByName(requestDto.Name, requestDto.TaskId);

            if (System.IO.File.Exists(phisPath))
            {
                var html = await _razorViewRenderer.RenderDocument(phisPath, new RazorViewRendererParams(UserSession)
                    { UseSaveReports = requestDto.UseSaveReports, UseSavePrim = requestDto.UseSavePrim});
                return html;
            }

            return NotFound(string.Empty);
        }

        

        /// <summary>
        /// Uses the same lookup as OpenExcelView, but the renderer also gets the file name without
        /// extension as DocumentName; for example a resolved path ending in report.xlsx gives
        /// DocumentName report.
        /// </summary>
        public async Task<ActionResult<string>> OpenDocView([FromBody] MKSRenderRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var fullFileName = GetFileByName(requestDto.Name, requestDto.TaskId);
            var documentName = System.IO.Path.GetFileNameWithoutExtension(fullFileName);
            var rvrParams = new RazorViewRendererParams(UserSession)
            {
                UseSaveReports = requestDto.UseSaveReports, 
                UseSavePrim = requestDto.UseSavePrim,
                DocumentName = documentName
            };
            var html = await _razorViewRenderer.RenderDocument(fullFileName, rvrParams);
            return html;
        }

        /// <summary>
        /// Tries the task's subfolder first, then the bare name in the report folder, then the
        /// uploads folder, and returns the first existing path or an empty string. The task lookup
        /// uses the name as passed and relies on IsInsideFolder. The folder search first swaps an
        /// empty name for the route id and replaces invalid characters.
        /// </summary>
        private string GetFileByName(string name, Guid taskId = new Guid ())
        {
            var phisPath = PathProvider.UserRepGenPhysical(UserSession);
            if (taskId != Guid.Empty)
            {
                // Each task has its own subfolder, named by its Guid, under the user's report
                // folder.
                var repgenphy = new DirectoryInfo(Path.Combine(phisPath, $"{taskId}"));
                // GetFullPath collapses any .. segments in the name, so the containment check
                // below sees the real target.
                var filePath = Path.GetFullPath(Path.Combine(repgenphy.FullName, name));
                // Both tests must pass; a name such as ..\other.xlsx resolves outside the task
                // folder and falls through to the general search.
                if (IsInsideFolder(filePath, repgenphy.FullName) && System.IO.File.Exists(filePath))
                {
                    return filePath;
                }
            }

            // Search order matters: a file present in both folders is taken from the report
            // folder.
            var paths = new List<string>
            {
                phisPath,
                PathProvider.GetUserPhysicalUploads(UserSession)
            };

            // With no name passed, the {id} route value is used, so the action can also be reached
            // as a plain URL segment.
            name = !string.IsNullOrEmpty(name) ? name : RouteData.Values["id"]?.ToString();
            name = UtilsFile.ReplaceInvalidCharacters(name);
            if (!string.IsNullOrEmpty(name))
            {
                foreach (var path in paths)
                {
                    string filePath = Path.Combine(path, name);
                    if (System.IO.File.Exists(filePath))
                    {
                        return filePath;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Normalises the folder and appends exactly one separator, so a prefix match can't accept
        /// a sibling folder with a longer name. For example, folder C:\r\t1 gives root C:\r\t1\,
        /// which matches C:\r\t1\a.xlsx but not C:\r\t10\a.xlsx. Case is ignored, and fullPath is
        /// expected to be already fully resolved.
        /// </summary>
        private static bool IsInsideFolder(string fullPath, string folder)
        {
            var root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Serves books_break_&lt;id&gt;.zip from the user's report folder. After reading it, asks
        /// PathHelper to delete the file, so a repeated request for the same id gets 404 once the
        /// delete has gone through.
        /// </summary>
        public async Task<ActionResult> GetFile(string id)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var upu = PathProvider.UserRepGenPhysical(UserSession);
            // Cleaning the id keeps invalid file name characters out of the built name before it
            // is combined with the folder.
            id = UtilsFile.ReplaceInvalidCharacters(id);
            var fileName = "books_break_" + id + ".zip";
            var fullPath = Path.Combine(upu, fileName);
            if (!System.IO.File.Exists(fullPath))
            {
                return NotFound();
            }

            // The whole file is read into memory before the delete is requested, so the response
            // no longer depends on the file on disk.
            var bytes = await System.IO.File.ReadAllBytesAsync(fullPath);
            //удаление файла
            PathHelper.TryAsyncDeleteFile(fullPath);
           
            return new FileContentResult(bytes, "application/octet-stream") { FileDownloadName = fileName };
        }

        /// <summary>
        /// "Очищаем" клиентскую сессию при выходе из веб-клиента
        /// смысл в том, что в таблице выделяемой для DevEx сессии выделенные для этой сессии
        /// документы не остаются, а сразу закрываются и очищаются.
        /// </summary>
        public IActionResult CleanSession([FromBody] DxSessionRequestDto requestDto)
        {
            if (!ModelState.IsValid) {
                return ModelStateError();
            }
            // Any error while closing is logged and swallowed, and the action answers 200 in every
            // case, so a failed close never reaches the client.
            try
            {
                var dxwsid = requestDto.Dxwsid; //уникальный ключ ДевЭкс сессии
                if (!string.IsNullOrEmpty(dxwsid))
                {
                    // Only the work session id is needed to find the open spreadsheet; the rest of
                    // the client state stays at its defaults.
                    var sessState = new SpreadsheetClientState() { SpreadsheetWorkSessionId = dxwsid };
                    var doc = SpreadsheetRequestProcessor.GetSpreadsheetFromState(sessState);
                    // No document, or an empty DocumentId, means nothing is open for this session,
                    // and that is treated as already clean.
                    if (doc != null && !string.IsNullOrEmpty(doc.DocumentId))
                    {
                        DocumentManager.CloseDocument(doc.DocumentId);
                    }
                }
            }
            catch (Exception e)
            {
                //пишем ошибку, но процедуру не прерываем, т.к. сохранение не прервалось.
                Logger.LogError(e, "Ошибка при попытке закрыть документ");
            }

            return Ok();
        }
        /// <summary>
        /// по примеру
        /// https://github.com/DevExpress-Examples/how-to-use-aspxspreadsheet-in-an-aspnet-core-application/tree/master/CS/ASP.NETCore-MVC_version/Spreadsheet-DataBinding
        /// </summary>
        public IActionResult DocRequest()
        {
            // Editor traffic is routed three ways. A GET with print command w35 is exported here
            // to PDF, or to HTML if PDF export throws. Other GETs go to the document request
            // manager and are answered only when they yield an attachment, otherwise falling to
            // the spreadsheet processor. Form posts go to the document request manager and come
            // back as content.
            var ctx = HttpContext;
            var req = ctx.Request;
            // Both conditions together select the query-string path; a GET that carries form
            // content skips to the form handling below.
            if (!req.HasFormContentType && req.Method == "GET")
            {
                //сохранение и печать как pdf
                var query = HttpUtility.ParseQueryString(req.QueryString.ToString());
                // The session id and the command id must both be present; any other command goes
                // to the general handler in the else branch.
                if (query["dxwsid"] != null && query["CommandID"] == "w35") //w35 - печать
                {
                    //сохраняем из редактора сразу как pdf
                    var state = new SpreadsheetClientState() { SpreadsheetWorkSessionId = query["dxwsid"] };
                    var store = SpreadsheetRequestProcessor.GetSpreadsheetFromState(state);
                    if (store?.Document == null) {
                        return NotFound();
                    }

                    // The workbook's Description names the download; without it the name follows
                    // the pattern Document_ddMMyyyy_HHmmss.pdf, filled from the current local
                    // time.
                    var fileName = string.IsNullOrEmpty(store.Document.DocumentProperties.Description)
                        ? $"Document_{DateTime.Now:ddMMyyyy_HHmmss}.pdf"
                        : $"{store.Document.DocumentProperties.Description}.pdf";
                    byte[] documentContent;
                    try
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            // ShowPrintDialogOnOpen asks the PDF viewer to open its print dialog,
                            // which is how this command prints; images are kept in their own
                            // format instead of being converted to JPEG.
                            var opt = new PdfExportOptions() { ShowPrintDialogOnOpen = true, ConvertImagesToJpeg = false };
                            store.Document.ExportToPdf(stream, opt);
                            stream.Position = 0;
                            documentContent = stream.ToArray();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e, "Ошибка при экспорте в PDF", Array.Empty<object>());
                        // As a fallback, only the active worksheet is exported to HTML, with
                        // inline styles and embedded images, and the file name's extension is
                        // switched to .html to match.
                        using (MemoryStream stream = new MemoryStream())
                        {
                            var opt = new HtmlDocumentExporterOptions() {CssPropertiesExportType = CssPropertiesExportType.Style, Encoding = System.Text.Encoding.UTF8, EmbedImages = true, SheetIndex = store.Document.Worksheets.ActiveWorksheet.Index };
                            store.Document.ExportToHtml(stream, opt);
                            stream.Position = 0;
                            documentContent = stream.ToArray();
                        }

                        fileName = Path.ChangeExtension(fileName, ".html");
                    }

                    // AsAttachment false asks for the file to be shown inline rather than
                    // downloaded.
                    var resp = new MKS.Web.Office.Internal.ResponseFileInfo(fileName, documentContent)
                        {AsAttachment = false};
                    // The library's handler response builds the body and content type from the
                    // file info, and the body is taken as a byte array for the FileContentResult.
                    var result = new AttachmentDocumentHandlerResponse
                    {
                        ContentEncoding = System.Text.Encoding.UTF8,
                        ResponseFile = resp,
                        AutodetectContentType = true
                    };
                    return new FileContentResult(result.GetResponseResult() as byte[], result.GetContentType());

                }
                else //все остальные запросы
                {
                    // A response from this call that isn't an attachment is dropped, and the
                    // request then goes to the spreadsheet processor below.
                    var res = DocumentRequestManager.ProcessRequest(req, query);
                    if (res is AttachmentDocumentHandlerResponse)
                    {
                        return new FileContentResult(res.GetResponseResult() as byte[], res.GetContentType());
                    }
                }
            }

            // Any request without form content that reaches this point, including a GET whose
            // handler gave no attachment, is answered by the spreadsheet processor itself.
            if (!req.HasFormContentType) return SpreadsheetRequestProcessor.GetResponse(HttpContext);

            // Form posts are editor callbacks; their result is turned into text with ToString and
            // sent with the manager's content type, and a null result gives 404.
            var response = DocumentRequestManager.ProcessRequest(req, req.Form);
            if (response != null)
            {
                return new ContentResult {Content = response.GetResponseResult().ToString(), ContentType = response.GetContentType()};
            }

            return NotFound();
        }

        public IActionResult RxRicheditExport(string base64, string fileName, DocumentFormat format)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Decoding throws FormatException for invalid base64, and that exception leaves the
            // action; otherwise it answers 200.
            var fileContents = Convert.FromBase64String(base64);
            return Ok();
        }
        
        /// <summary>
        /// Converts an uploaded rich-text document to HTML, ODT or PDF and returns it as a file;
        /// any other format value also produces PDF. The name is cut to its file part and given the
        /// target extension, so docs/letter.docx with format Odt gives letter.odt. Bad base64 gives
        /// 400, and any other failure is logged and gives 500.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> ExportRichedit(string base64, string name, ReportFormatEnum format = ReportFormatEnum.Pdf)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            if (string.IsNullOrEmpty(base64))
            {
                return BadRequest("Base64 content is required");
            }

            // GetFileName strips any directory part from the client-supplied name before it
            // becomes the download name.
            var fileName = System.IO.Path.GetFileName(name);

            try
            {
                var fileContents = Convert.FromBase64String(base64);
                using (var richedit = new RichEditDocumentServer())
                {
                    richedit.LoadDocument(fileContents);
                    byte[] convertedBytes;
                    switch (format)
                    {
                        case ReportFormatEnum.Html:
                            // Embedding images makes the HTML a single self-contained file with no
                            // separate image files.
                            richedit.Options.Export.Html.EmbedImages = true;
                            convertedBytes = await richedit.SaveDocumentAsync(DocumentFormat.Html);
                            fileName = System.IO.Path.ChangeExtension(fileName, "html");
                            break;
                        case ReportFormatEnum.Odt:
                            convertedBytes = await richedit.SaveDocumentAsync(DocumentFormat.OpenDocument);
                            fileName = System.IO.Path.ChangeExtension(fileName, "odt");
                            break;
                        case ReportFormatEnum.Pdf:
                        // The default label shares the PDF branch, so an unknown format value
                        // still produces a PDF.
                        default:
                            using (var stream = new MemoryStream())
                            {
                                await richedit.ExportToPdfAsync(stream, new PdfExportOptions() { ConvertImagesToJpeg = false });
                                convertedBytes = stream.ToArray();
                            }
                            fileName = System.IO.Path.ChangeExtension(fileName, "pdf");
                            break;
                    }
                    
                    var ext = System.IO.Path.GetExtension(fileName);
                    // The MIME type is looked up from the final extension set by the chosen
                    // branch, so it follows the converted format.
                    var mimeType = MimeTypes.GetMimeType2(ext);
                    return File(convertedBytes, mimeType, fileName);
                }
            }
            catch (FormatException)
            {
                //Обработка ошибок при конвертации Base64
                return BadRequest("Invalid base64 format");
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                return StatusCode(500, "Error processing file");
            }
        }
        
        /// <summary>
        /// Метод принимает RTF, разделённый на части тегами, конвертирует части в PDF и сохраняет их в сервис загрузки
        /// </summary>
        /// <param name="rtfText"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<ActionResult<List<FileTransfer>>> SaveSplitRtf(string rtfText,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            try
            {
                // Collects one FileTransfer for each part that converts to PDF and uploads with a
                // storage path; parts that fail either step are skipped without error, so the list
                // can be shorter than the number of parts, or empty.
                var images = new List<FileTransfer>();
                // The split result is a keyed collection of part lists, and each part carries a
                // DocumentFileName and its RTF text.
                var splittedRtf = Helper.SplitRTFDocumentByExtendedTag(rtfText, "", "", "");
                foreach (var item in splittedRtf)
                {
                    // Parts without a file name are ignored, because that name becomes the file
                    // name of the PDF.
                    foreach (var rtf in splittedRtf[item.Key].Where(rtf => !string.IsNullOrEmpty(rtf.DocumentFileName)))
                    {
                        var pdfFileName =  await CreateRtfAndConvertToPdf(rtf.DocumentFileName, rtf.DocumentRtfPart, cancellationToken).ConfigureAwait(false);
                        if (string.IsNullOrEmpty(pdfFileName))
                        {
                            continue;
                        }

                        // The PDF just produced is uploaded and kept only if the upload service
                        // returned a storage path.
                        var fileTransfer = (await SaveToUploadServicePrivate(pdfFileName).ConfigureAwait(false)).Value;
                        if (string.IsNullOrEmpty(fileTransfer.FileStoragePath))
                        {
                            continue;
                        }

                        images.Add(fileTransfer);
                    }
                }

                return images;
            }
            catch (Exception e)
            {
                // Any exception here aborts the whole batch, including parts already uploaded, and
                // after logging it reaches the user as a generic localised save error.
                Logger.LogError(e, e.Message);
                throw new SoftException(LocalizableResources.MKSController_SaveSplitRtf_Ошибка_сохранения_документа_на_сервер_ОД);
            }
        }

        /// <summary>
        /// Writes the RTF text to &lt;docName&gt;.rtf in the common uploads folder, converts it to
        /// &lt;docName&gt;.pdf beside it, deletes the RTF and returns the PDF path. Invalid path
        /// characters are replaced in both names. Any exception, cancellation included, gives null,
        /// which the caller treats as a skipped part. Two parts with the same docName write to the
        /// same files.
        /// </summary>
        private async Task<string> CreateRtfAndConvertToPdf(string docName, string content, CancellationToken cancellationToken)
        {
            try
            {
                var physicPath = PathProvider.GetCommonPhysicalToUploads();
                var fileName = Path.Combine(physicPath, PathHelper.ReplaceInvalidPathChars($"{docName}.rtf"));
                await System.IO.File
                    .WriteAllTextAsync(fileName, content, cancellationToken)
                    .ConfigureAwait(false);

                var pdfFileName = Path.Combine(physicPath, PathHelper.ReplaceInvalidPathChars($"{docName}.pdf"));
                await new ReportConverter().ConvertToPdfAsync(fileName, pdfFileName, cancellationToken: cancellationToken).ConfigureAwait(false);
                // The RTF is removed only after conversion finishes, since the converter reads it
                // from disk.
                await PathHelper.TryDeleteFileAsync(fileName).ConfigureAwait(false);
                return pdfFileName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //начало нового сохранения карт и документов

        #region render

        //страница-обёртка для отображения якобы загружённого файла
        public async Task<ActionResult<RenderDocumentResultDto>> RenderDocument([FromBody] MKSRenderRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Failures never become HTTP errors here; they are reported in the DTO's Error. The
            // one exception is a FileFormatException with a source URI, which returns only that
            // URI's last segment as File, with no page.
            try
            {
                // With no mode in the request, the link is handled as a document link.
                var mode = requestDto.Mode ?? ReportEditMode.DocumentMode;
                var documentFilePath = await GetDocumentFilePath(requestDto.Link, mode, cancellationToken);
                // A missing or vanished file is reported as an error result rather than as 404.
                if (string.IsNullOrWhiteSpace(documentFilePath) || !System.IO.File.Exists(documentFilePath))
                {
                    return new RenderDocumentResultDto { Error = "Файл недоступен" };
                }

                var page = await _razorViewRenderer.RenderDocument(documentFilePath, new RazorViewRendererParams(UserSession)
                    { Mode = mode, UseSaveReports = requestDto.UseSaveReports, UseSavePrim = requestDto.UseSavePrim});

                return new RenderDocumentResultDto { Page = page, File = Path.GetFileName(documentFilePath) };
            }
            catch (FileFormatException e)
            {
                if (e.SourceUri != null)
                {
                    return new RenderDocumentResultDto { File = e.SourceUri.Segments.LastOrDefault() };
                }
                return new RenderDocumentResultDto { Error = e.Message };
            }
            catch (Exception e)
            {
                return new RenderDocumentResultDto { Error = e.Message };
            }
            return new RenderDocumentResultDto { Error = "Файл на найден" };
        }

        /// <summary>
        /// Получение пути к файлу документа для просмотра
        /// </summary>
        private async Task<string> GetDocumentFilePath(string link, ReportEditMode mode = ReportEditMode.DocumentMode, CancellationToken cancellationToken = default(CancellationToken))
        {

            if (string.IsNullOrWhiteSpace(link))
            {
                Logger.LogWarning("GetDocumentFilePath: link is null or empty");
                return string.Empty;
            }

            // LocalFile mode, or a link that starts with UPLOADS in any letter case, skips the
            // name search and goes straight to the download into the report folder.
            if (mode == ReportEditMode.LocalFile || link.ToUpper().StartsWith("UPLOADS"))
            {
                return await GetLocalFilePathAsync(link, cancellationToken);
            }
            // Путь к карте в ОД как правило запоминают на сервере репорт-сервиса, но после перезапуска службы путь таблица в памяти обнуляется,
            // поэтому в основном мы загружаем по имени тк файлы здесь хранятся структурированно по taskId и имени/или по имени
            var name = PathProvider.GetFileNamePlatformSafe(link);
            // The link's file name is used as a Directory.GetFiles search pattern in the top level
            // of the report folder, and the first match is taken.
            var upuFolder = PathProvider.UserRepGenPhysical(UserSession);
            var fileName = Directory.GetFiles(upuFolder, name).FirstOrDefault();
            if (fileName != null)
            {
                return fileName;
            }

            // если не нашли то пробуем что называется "в лоб"
            try
            {
                // As the last fallback, a path cached for this client under the link is downloaded
                // like a local file; cache errors are ignored and end in an empty result.
                var path = await _cacheStorage.GetAsync<string>(ClientId, link, cancellationToken);
                if (!string.IsNullOrWhiteSpace(path))
                {
                    return await GetLocalFilePathAsync(path, cancellationToken);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return string.Empty;
        }

        /// <summary>
        /// Метод принимает путь к файлу  и перекладывает его в папку UPU
        /// </summary>
        /// <param name="path">это может быть SavePath или UID картинки</param>
        private async Task<string> GetLocalFilePathAsync(string path, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var upuFolder = PathProvider.UserRepGenPhysical(UserSession);
                // The loader fetches the file, by save path or by image UID, into the report
                // folder and returns its full path, which is the only part of its result used. An
                // empty path is logged as a warning and an exception as an error, and both return
                // an empty string.
                var (fullPath, _, _) = await _imagesLoaderProvider.DownloadFileAsync(path, upuFolder, cancellationToken);

                if (!string.IsNullOrWhiteSpace(fullPath))
                    return fullPath;

                Logger.LogWarning("GetLocalFilePathAsync: {Path}", path);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "GetLocalFilePathAsync: {Path}", path);
            }

            return string.Empty;
        }

        /// <summary>
        /// Asks the help model for certificates matching the object code and links. When any come
        /// back, it has the model attach them to the file, together with the data source name and
        /// image id, and returns the new file name; with no certificates it returns null.
        /// </summary>
        private async Task<string> GetFileWithCertAsync(string filePath, string objCode, List<string> links, string imageId, CancellationToken cancellationToken)
        {
            var param = new ResportSignParam(DataSource, objCode: objCode) { Links = links };
            var helpModel = _reportHelpModelProvider.ResolveModel(DataSource, null, null, cancellationToken);
            var certInfoList = await helpModel.GetCertAsync(param, DataSource, cancellationToken).ConfigureAwait(false);
            if (certInfoList != null && certInfoList.Count > 0)
            {
                var cert = new CertFileInfo()
                {
                    File = filePath,
                    Certs = certInfoList,
                    AppName = UserSession.DataSource.Name,
                    UID = imageId
                };
                var fileWithCert = await helpModel.AddCertInfoAsync(cert, cancellationToken).ConfigureAwait(false);
                return fileWithCert.FileName;
            }
            return null;
        }

        /// <summary>
        /// Сохранение копии таблицы в папку пользователя
        /// </summary>
        /// <param name="spreadsheetState"></param>
        /// <returns></returns>
        public object SaveSpreadsheetCore(SpreadsheetClientState spreadsheetState)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // A work session that no longer holds a spreadsheet gives 404.
            var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(spreadsheetState);
            if (spreadsheet == null)
            {
                return NotFound();
            }
            var ext = ".xlsx";
            var book = spreadsheet.Document;
            // The report name stored in a custom document property names the copy; without it a
            // random Guid is used.
            var name = book.DocumentProperties.Custom[Helper.ReportEditReportNameParName]?.TextValue;
            if (string.IsNullOrEmpty(name))
            {
                name = Guid.NewGuid().ToString();
            }
            //имя до сохранения
            var url = spreadsheet.Document.DocumentProperties.Title;
            // The extension comes from the Title, which holds the name before saving, so a
            // workbook opened from report.xls is copied as .xls; with no Title it stays .xlsx.
            if (!string.IsNullOrEmpty(url))
            {
                ext = Path.GetExtension(url);
            }
            //сохраняем в папку для спредшитов
            var upu = PathProvider.UserPhysical(UserSession);
            // Copies go into a spreadsheets subfolder of the user's folder, which is created on
            // first use.
            var dir = new DirectoryInfo(Path.Combine(upu, "spreadsheets"));
            if (!dir.Exists)
            {
                dir.Create();
            }
            // ChangeExtension replaces any existing extension of the report name, so Plan.v2 with
            // .xlsx becomes Plan.xlsx.
            var file = Path.Combine(dir.FullName, Path.ChangeExtension(name, ext));
            spreadsheet.SaveCopy(file);
            // Only the base name, without its extension, goes back to the caller.
            return new {FileName = Path.GetFileNameWithoutExtension(file)};
        }

        /// <summary>
        /// Saves the open workbook either as a PrilMode attachment or into the document store
        /// through the primary service batch. Invalid model state returns an empty result with no
        /// error. A closed editor session, or a workbook with no document binding, raises a
        /// user-facing SoftException. The result carries either an HTML protocol or the documents
        /// waiting for signature.
        /// </summary>
        [HttpPost]
        public async Task<SpreadsheetSaveResultDto> SaveSpreadsheetCoreToService(SpreadsheetClientState spreadsheetState)
        {
            var result = new SpreadsheetSaveResultDto();
            if (!ModelState.IsValid)
            {
                return result;
            }

            var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(spreadsheetState);
            if (spreadsheet == null)
            {
                throw new SoftException(LocalizableResources.MKSController_SaveSpreadsheetCoreToService_Сессия_редактора_завершена__Сохранение_невозможно_);
            }

            //Сохранение в гос. услугах
            var rendererParams = spreadsheet.Document.GetRendererParams();
            if (rendererParams != null && rendererParams.Mode == ReportEditMode.PrilMode)
            {
                return await SavePrilAsync(spreadsheet);
            }

            //Сохранение в документах, картах и проч.
            var uph = new DirectoryInfo(PathProvider.UserRepGenPhysical(UserSession));
            var reportEditModelMks = _reportEditModelMksProvider.ResolveModel(DataSource);
            // The arguments are read from the binding stored in the workbook, using the report
            // folder; null means the workbook is not tied to any document.
            var listArch = await spreadsheet.Document.GetPrimaryServiceReportArguments(uph, reportEditModelMks);
            if (listArch == null)
            {
                throw new SoftException(LocalizableResources.MKSController_SaveSpreadsheetCoreToService_Сохранение_невозможно__В_файле_отсутствует_привязка_к_документу_);
            }

            try
            {
                var bpsr = await SaveToUploadServicePrivate(listArch);
                if (bpsr.TaskState == null && (bpsr != null && bpsr.Protocol != null))
                {
                    // The protocol's @error placeholder is replaced with an error block when there
                    // are error messages, or with nothing when there are none.
                    var err = bpsr.Error == null ? "" : bpsr.Error.ToString().Trim();
                    var msg = err.Length > 0 ? ("<br><b>Ошибки при сохранении:</b></br>" + err) : "";
                    bpsr.Protocol.HtmlBody = bpsr.Protocol.HtmlBody.Replace("@error", msg);
                    result.HtmlResult = bpsr.Protocol;
                }
                else
                {
                    bpsr.IsSign = true; //устанавливаем это потому, что после сохранения карт - могут быть ещё карты для асинхронного подписания, а этот флаг для формы, чтобы её не закрывать
                    result.DocumentsForSign = DocumentsForSignDto.GetDocumentsForSign(bpsr);
                }
            }
            catch (Exception e)
            {
                // Wrapping keeps the original exception as the inner one while the user sees a
                // localised message.
                throw new SoftException(LocalizableResources.MKSController_SaveSpreadsheetCoreToService_Ошибка_при_сохранении_в_ОД, e);
            }

            return result;
        }

        /// <summary>
        /// Saves the document under its own name into the report folder, uploads it, and returns
        /// both the name and the storage path; any failure is logged and turned into a user-facing
        /// SoftException.
        /// </summary>
        private async Task<SpreadsheetSaveResultDto> SavePrilAsync(ASPxSpreadsheet spreadsheet)
        {
            var result = new SpreadsheetSaveResultDto();
            try
            {
                var physicalPath = new DirectoryInfo(PathProvider.UserRepGenPhysical(UserSession));
                var name = spreadsheet.GetDocumentName();
                var fullName = Path.Combine(physicalPath.FullName, name);

                spreadsheet.Document.SaveDocument(fullName);
                result.Name = name;
                result.FileStoragePath = await _imagesListProvider.UploadFileAsync(fullName).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(SavePrilAsync));
                throw new SoftException(LocalizableResources.MKSController_SavePrilAsync_Не_удалось_сохранить_изменения_в_приложении_);
            }

            return result;
        }
        //конец нового сохранения карт и документов


        /// <summary>
        /// Сохранение richedit на сервер в UPU
        /// </summary>
        /// <param name="base64"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<ActionResult<FileTransfer>> SaveRicheditCoreToService(string base64, string name)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The base64 content is first written as a file in the user's folder and then
            // uploaded; if that file is missing afterwards, the upload helper returns 404.
            string localFile = SaveRicheditLocal(base64, name);
            return await SaveToUploadServicePrivate(localFile);
        }

        #endregion

        /// <summary>
        /// из serv/MKS/DownloadAs?format=pdf
        /// </summary>
        public IActionResult DownloadAs(SpreadsheetClientState spreadsheetState, string format = null)
        {
            // Any failure, including a session that holds no spreadsheet, returns a small text
            // file named error.txt instead of an error status.
            try
            {
                //все из примеров
                var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(spreadsheetState);
                var fileName = spreadsheet.GetDocumentName();
                var justFileName = Path.GetFileNameWithoutExtension(fileName);
                // The format is normalised by trimming dots and lower-casing, so .PDF becomes pdf.
                // Named formats export with the name without its extension, while an empty or
                // unknown value uses the default export with the full file name.
                format = string.IsNullOrWhiteSpace(format) ? string.Empty : format.Trim('.').ToLower();

                return format switch
                {
                    "docx" => spreadsheet.ExportToDocx(justFileName),
                    "html" => spreadsheet.ExportToHtml(justFileName),
                    "pdf" => spreadsheet.ExportToPdf(justFileName),
                    "ods" => spreadsheet.ExportToOds(justFileName),
                    _ => spreadsheet.ExportToDefault(fileName),
                };
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                return File(Encoding.UTF8.GetBytes("spreadsheet export exception"), "text/plain", "error.txt");
            }
        }

        /// <summary>
        /// Writes the base64 document into the user's folder and returns the path; invalid base64
        /// throws FormatException to the caller. A cleaned name that is empty becomes a Guid with
        /// .rtf, and a name with no extension gets .rtf added. Only .rtf is saved as RTF and any
        /// other extension as plain text, so notes.txt is written as plain text while notes becomes
        /// notes.rtf in RTF.
        /// </summary>
        private string SaveRicheditLocal(string base64, string name)
        {
            var userFolder = new DirectoryInfo(PathProvider.UserPhysical(UserSession));
            var defaultExt = ".rtf";
            name = UtilsFile.ReplaceInvalidCharacters(name);
            if (string.IsNullOrWhiteSpace(name))
            {
                name = $"{Guid.NewGuid()}{defaultExt}";
            }

            // Lower-casing makes .RTF count as the default RTF extension.
            var ext = (Path.GetExtension(name) ?? "").ToLower();
            if (string.IsNullOrWhiteSpace(ext))
            {
                ext = defaultExt;
                name += ext;
            }

            var format = ext == defaultExt ? DocumentFormat.Rtf : DocumentFormat.PlainText;
            var filePath = Path.Combine(userFolder.FullName, name);
            using (var richedit = new RichEditDocumentServer())
            {
                var bytes = Convert.FromBase64String(base64);
                using (var stream = new MemoryStream(bytes))
                {
                    richedit.LoadDocument(stream);
                    richedit.SaveDocument(filePath, format);
                    return filePath;
                }
            }
        }

        /// <summary>
        /// Uploads an existing local file and describes it by name, size and the storage path the
        /// service returns; a missing file gives a NotFound result, whose Value is null.
        /// </summary>
        private async Task<ActionResult<FileTransfer>> SaveToUploadServicePrivate(string phisPath)
        {
            var file = new FileInfo(phisPath);
            if (!file.Exists)
            {
                return NotFound();
            }

            var servicePath = await _imagesListProvider.UploadFileAsync(file.FullName).ConfigureAwait(false);
            return new FileTransfer
            {
                Name = file.Name,
                FileName = file.Name,
                FileStoragePath = servicePath,
                Size = file.Length
            };
        }

        /// <summary>
        /// Wraps all arguments into one batch item with default params and saves it through the
        /// primary service model, reporting progress through SignalR_Progress. The save object code
        /// and the comment flag are the same on every call.
        /// </summary>
        private async Task<BatchPrimaryServiceReport> SaveToUploadServicePrivate(List<PrimaryServiceReportArguments> psrArgs, CancellationToken cancellationToken = default)
        {
            var primaryServiceModel = _primaryServiceModelProvider.ResolveModel(UserSession.DataSource);
            var batchReport = new BatchPrimaryServiceReport
            {
                ShowComment = true,
                DataSource = UserSession.DataSource,
                SaveObjectCode = "DOCUMENT_MODE_PRIMARY_IMAGE"
            };
            batchReport.List.Add(new BatchPrimaryServiceReportItem { Items = psrArgs, Params = new PrimaryServiceReportParams() });
            return await primaryServiceModel.SaveAsync(batchReport, SignalR_Progress, cancellationToken);
        }
    }
}
