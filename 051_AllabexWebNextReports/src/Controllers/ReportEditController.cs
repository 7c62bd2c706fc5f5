/*
 * Serves a report-editing UI that works on spreadsheets held in server-side work sessions and on
 * files under the user's report-generation directory from PathProvider.UserRepGenPhysical. The
 * break endpoints read the session spreadsheet and split it into files in that directory. They
 * return one file name or the name of a zip of several files, and DownloadBreakFile then streams
 * that file back. The multi-edit flow starts with GetMultiEditModeProperties, which creates a GUID
 * subdirectory. UploadFile writes chunks into it, Check validates an uploaded workbook,
 * SaveToServer passes uploaded and session files to the model, and TryClean removes files or the
 * whole subdirectory. GetMultiEditDirectory and IsInsideDirectory confine the subdirectory and the
 * uploaded report paths to the user's directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Utilities;
using Microsoft.AspNetCore.Http;
using Allabex.Archiver.Engines.SharpZipLib;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Error;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.Streaming;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainModels;
using Allabex.SKCellConvert.Helpers;
using Allabex.SKCellConvert.Parsers;
using Allabex.WebNext.Reports.Dto.ReportEdit;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainModels.Abstract;
using MKS.AspNetCore.Spreadsheet;
using MKS.Spreadsheet;

namespace Allabex.WebNext.Reports.Controllers
{
    public class ReportEditController : PrintController<ReportEditAdapter>
    {
        /// <summary>
        /// SaveToServer, Check and GetReportByLink each ask this provider for a ReportEditModel for
        /// the current data source.
        /// </summary>
        private readonly ModelProvider<ReportEditModel> _reportEditModelDxProvider;
        /// <summary>
        /// Used only by SaveBreak, to pack several break files into one zip.
        /// </summary>
        private readonly SharpZipLibArchiver _archiver;

        public ReportEditController(AdapterControllerDeps<ReportEditAdapter> deps, ICacheStorage cacheStorage, ModelProvider<ReportEditModel> reportEditModelDxProvider, SharpZipLibArchiver archiver)
            : base(deps, cacheStorage)
        {
            _reportEditModelDxProvider = reportEditModelDxProvider;
            _archiver = archiver;
        }

        public ActionResult<Dictionary<string, List<string>>> GetBreakFileNames([FromBody] ReportEditSessionIdRequestDto requestDto)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(new SpreadsheetClientState
            {
                SpreadsheetWorkSessionId = requestDto.spreadsheetWorkSessionId,
            });
            // A missing work session spreadsheet or document yields an empty dictionary rather
            // than an error.
            return spreadsheet?.Document != null ? Helper.GetBreakFileNames(spreadsheet.Document) : new Dictionary<string, List<string>>();
        }

        public async Task<ActionResult<string>> SaveBreak([FromBody] ReportEditBreakRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var breakNamesDict = requestDto.breakNamesDict;
            var spreadsheetWorkSessionId = requestDto.spreadsheetWorkSessionId;

            // A null or empty breakNamesDict returns null before the spreadsheet is even looked
            // up.
            if (!(breakNamesDict?.Keys.Count > 0))
            {
                return null;
            }

            var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(new SpreadsheetClientState
            {
                SpreadsheetWorkSessionId = spreadsheetWorkSessionId
            });

            if (spreadsheet?.Document == null)
            {
                return null;
            }


            try
            {
                var directory = PathProvider.UserRepGenPhysical(UserSession, null);
                // Helper.SaveBreak writes the break files into the user directory and returns
                // their paths; an empty list ends with null.
                var fileNames = Helper.SaveBreak(null, spreadsheet.Document, directory, breakNamesDict);

                if (fileNames.Count <= 0)
                {
                    return null;
                }

                var filesCount = fileNames.Count;
                switch (filesCount)
                {

                    // Count is at least 1 here, so this branch means exactly one file, returned by
                    // name only so DownloadBreakFile can find it again in the same directory.
                    case <= 1:
                        return Path.GetFileName(fileNames[0]);
                    default:
                        {
                            // The GUID keeps repeated breaks from sharing an archive name; for
                            // example, three files produce break_<guid>.zip in the same directory.
                            var archiveName = $"break_{Guid.NewGuid()}.zip";
                            var archPath = await _archiver.CompressAsync(fileNames, Path.Combine(directory, archiveName), null, null, true, null, cancellationToken).ConfigureAwait(false);
                            // An archive is reported only if it exists on disk; otherwise control
                            // breaks out and the method returns null.
                            if (!string.IsNullOrEmpty(archPath) && System.IO.File.Exists(archPath))
                            {
                                return Path.GetFileName(archPath);
                            }

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any failure while saving or zipping is wrapped in a SoftException with a
                // localized message, and the original is kept as the inner exception.
                throw new SoftException(LocalizableResources.ReportEditController_SaveBreak_Ошибка_при_разбивке_отчета, ex);
            }

            return null;


        }

        public async Task<ActionResult> DownloadBreakFile([FromBody] ReportEditDownloadBreakFileRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            if (string.IsNullOrEmpty(requestDto.fileName))
            {
                return NotFound();
            }

            // The cleaned name is used both to build the path inside the user directory and as the
            // download file name.
            var fileName = UtilsFile.ReplaceInvalidCharacters(requestDto.fileName);
            var file = Path.Combine(PathProvider.UserRepGenPhysical(UserSession, null), fileName);

            if (System.IO.File.Exists(file))
            {
                // The whole file is read into memory and sent as application/octet-stream.
                var bytes = await System.IO.File.ReadAllBytesAsync(file, cancellationToken);
                return File(bytes, "application/octet-stream", fileName);
            }

            return NotFound();
        }

        public async Task<ActionResult<HtmlResult>> SaveToServer([FromBody] ReportEditSaveRequestDto requestDto, CancellationToken cancellationToken = default)
        {

            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var model = _reportEditModelDxProvider.ResolveModel(UserSession.DataSource, cancellationToken: cancellationToken);

            // ReportNames is reset so it holds only the files gathered below: uploaded files
            // first, then the saved session document.
            model.ReportNames = new List<string>();

            var directory = PathProvider.UserRepGenPhysical(UserSession, null);

            // Uploaded files are used only when names and a multi-edit directory are both given.
            // Each name is cut to its file name and placed under directory/inputFileDir, then kept
            // only if IsInsideDirectory accepts it and the file exists. For example, name a/b.xlsx
            // with directory g1 becomes <user dir>/g1/b.xlsx.
            if (requestDto.reportNames?.Count > 0 && !string.IsNullOrEmpty(requestDto.inputFileDir.ToString()))
            {
                model.DocumentCode = requestDto.documentCode;
                // FromExternal mode is set only when external report names are supplied.
                model.Mode = ReportEditMode.FromExternal;
                var reportFiles = requestDto.reportNames.Select(
                    reportName =>
                        PathHelper.ReplaceInvalidPathChars(Path.Combine(directory, requestDto.inputFileDir.ToString(), Path.GetFileName(reportName))))
                    .Where(path => IsInsideDirectory(directory, path) && System.IO.File.Exists(path));
                foreach (var reportFile in reportFiles)
                {
                    model.ReportNames.Add(reportFile);
                }
            }

            if (!string.IsNullOrEmpty(requestDto.spreadsheetWorkSessionId))
            {
                var spreadsheet = SpreadsheetRequestProcessor.GetSpreadsheetFromState(new SpreadsheetClientState
                {
                    SpreadsheetWorkSessionId = requestDto.spreadsheetWorkSessionId
                });

                if (spreadsheet?.Document != null)
                {
                    // The document's Description property holds the file name to save under; a
                    // document without one is neither saved nor passed on.
                    var fileName = spreadsheet.Document.DocumentProperties.Description;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Path.GetFileName drops any directory part, so the save lands directly in
                        // the user directory.
                        var fullFileName = Path.Combine(directory, Path.GetFileName(fileName));
                        spreadsheet.Document.SaveDocument(fullFileName);
                        model.ReportNames.Add(fullFileName);
                    }
                }
            }

            // The model processes every collected file and reports progress through
            // SignalR_Progress.
            var outcome = await model.SaveDataToServerProcAsync(SignalR_Progress, cancellationToken);
            return outcome;
        }

        public async Task<object> GetMultiEditModeProperties(string docCode, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The first result table is read as NAME/VAL pairs, and only the SHABLON_FILE row's
            // VAL replaces the default xlsx input type.
            var nastrResult = await AdapterProxy.ExecuteAsync<RelationalOutcome>(
                a => a.GetMultiEditModeAsync(docCode, cancellationToken), cancellationToken);
            var inputFileType = "xlsx";
            if (nastrResult?.Data?.Tables?.Count > 0)
            {
                if (nastrResult.Data.Tables[0].Columns.Contains("NAME")
                    && nastrResult.Data.Tables[0].Columns.Contains("VAL"))
                {
                    // DataTable.Select filter; if several rows match, only the first is used.
                    var drs = nastrResult.Data.Tables[0].Select("NAME = 'SHABLON_FILE'");
                    if (drs.Length > 0)
                    {
                        inputFileType = Convert.ToString(drs[0]["VAL"]);
                    }
                }
            }
            // The subdirectory is created right away; an empty inputFileDir tells the client that
            // creation failed or the name was rejected.
            var guid = Guid.NewGuid().ToString();
            return new { inputFileType, inputFileDir = !string.IsNullOrEmpty(GetMultiEditDirectory(guid)) ? guid : string.Empty };
        }

        /// <summary>
        /// Creates the subdirectory if it is missing and returns its path. It returns an empty
        /// string when the name leaves the user directory or creation throws. Because it always
        /// creates, TryClean and Check also create the directory when it is absent.
        /// </summary>
        private string GetMultiEditDirectory(string guid)
        {
            var baseDirectory = Path.GetFullPath(PathProvider.UserRepGenPhysical(UserSession, null));
            var directory = Path.Combine(baseDirectory, guid);

            // For example, guid ".." gives relative "..", and an empty guid gives "."; both are
            // rejected here.
            if (!IsInsideDirectory(baseDirectory, directory))
            {
                return string.Empty;
            }

            try
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "unable to create girectory " + guid);
                return string.Empty;
            }

            return directory;
        }

        /// <summary>
        /// Accepts only strict descendants of baseDirectory. Relative "." (same directory), "..",
        /// anything starting with "..\" or "../", and rooted results (another drive) are rejected.
        /// For example, base /u with path /u/g/a.xlsx gives g/a.xlsx and is accepted, while /u/../x
        /// normalizes to ../x and is rejected.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            var relative = Path.GetRelativePath(Path.GetFullPath(baseDirectory), Path.GetFullPath(path));
            return relative != "." && relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar, StringComparison.Ordinal)
                && !Path.IsPathRooted(relative);
        }

        public ActionResult TryClean([FromBody] ReportEditCleanDirRequestDto requestDto)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var names = requestDto.names;
            // If the cleaned name is rejected, dir is empty, Directory.Exists is false and the
            // method returns Ok without deleting anything.
            var dir = GetMultiEditDirectory(UtilsFile.ReplaceInvalidCharacters(requestDto.dir));
            if (Directory.Exists(dir))
            {
                try
                {
                    // With names, only those files are handed to PathHelper.TryAsyncDeleteFile;
                    // with none, the whole directory is deleted recursively.
                    if (names?.Count > 0)
                    {
                        foreach (var name in names)
                        {
                            var path = Path.Combine(dir, UtilsFile.ReplaceInvalidCharacters(name));
                            if (System.IO.File.Exists(path))
                            {
                                PathHelper.TryAsyncDeleteFile(path);
                            }
                        }
                    }
                    else
                    {
                        Directory.Delete(dir, true);
                    }

                    return Ok();
                }
                catch
                {
                    // Any exception during deletion becomes a BadRequest with no detail.
                    return BadRequest();
                }
            }

            return Ok();
        }

        /// <summary>
        /// Loads an uploaded workbook from the multi-edit directory and reports an object with
        /// error and error_txt. need_to_confirm carries the result of comparing the workbook's
        /// connection with the current one.
        /// </summary>
        public async Task<object> Check(string dir, string name, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            try
            {
                name = UtilsFile.ReplaceInvalidCharacters(name);
                dir = UtilsFile.ReplaceInvalidCharacters(dir);
                var directory = GetMultiEditDirectory(dir);
                var file = Path.Combine(directory, name);
                if (!string.IsNullOrEmpty(directory) && System.IO.File.Exists(file))
                {
                    // The workbook is disposed when the method leaves this block.
                    using var book = Helper.CreateWorkbook();
                    if (!await book.LoadDocumentAsync(file, cancellationToken))
                    {
                        return new { error = true, error_txt = "ошибка открытия файла" };
                    }

                    // Only workbooks that SqlParser recognizes as feedback reports go on to the
                    // connection comparison.
                    if (!SqlParser.IsFeedBackReport(book))
                    {

                        return new { error = true, error_txt = "не соответствует формату приема" };
                    }

                    var model = _reportEditModelDxProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
                    var needRequest = await model.CompareConnectionAsync(book, cancellationToken);
                    return new
                    {
                        need_to_confirm = needRequest,
                        error = false,
                        error_txt = needRequest ? "параметры соединения отличаются от текущих" : "соответствует формату приема",
                    };
                }
            }
            catch (Exception e)
            {
                return new { error = true, error_txt = e.Message };
            }

            // Reached when the directory is empty or the file is missing; an empty string is
            // returned instead of an error object.
            return string.Empty;
        }

        /// <summary>
        /// Receives one chunk of a chunked upload per request and writes it to
        /// inputFileDir/qqfilename. Part 0 deletes any earlier file and creates a new one; later
        /// parts append, so chunks must arrive in order. Example: with qqtotalparts 3, indexes 0
        /// and 1 answer continueUpload, and index 2 answers with the file name.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> UploadFile(string qqfilename, int qqpartindex,
            int qqtotalparts, string inputFileDir, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();
            try
            {
                var context = HttpContext;
                var files = context.Request.Form.Files;
                // The chunk is expected in the form field named qqfile; without it the request
                // fails with crash set.
                var file = files["qqfile"];
                if (file == null)
                {
                    return Json(new { success = false, error = "Неопознанная ошибка", crash = true });
                }
                using var fileStream = file.OpenReadStream();

                inputFileDir = UtilsFile.ReplaceInvalidCharacters(inputFileDir);
                qqfilename = UtilsFile.ReplaceInvalidCharacters(qqfilename);
                if (string.IsNullOrEmpty(inputFileDir))
                {
                    return Json(
                        new
                        {
                            success = false,
                            error = "Не указана директория сохранения",
                            crash = true
                        });
                }

                var directory = GetMultiEditDirectory(inputFileDir);
                if (string.IsNullOrEmpty(directory))
                {
                    return Json(
                        new
                        {
                            success = false,
                            error = "Не указана директория сохранения",
                            crash = true
                        });
                }

                var physicalPath = Path.Combine(directory, qqfilename);
                var mode = FileMode.Append;
                if (qqpartindex == 0)
                {
                    if (System.IO.File.Exists(physicalPath))
                    {
                        System.IO.File.Delete(physicalPath);
                    }

                    mode = FileMode.Create;
                }

                using (var s = new FileStream(physicalPath, mode))
                {

                    // The whole chunk is read into memory before it is written.
                    var nextBytes = fileStream.ReadFully();
                    await s.WriteAsync(nextBytes, 0, nextBytes.Length, cancellationToken);
                }

                if (qqpartindex == qqtotalparts - 1)
                {
                    // все чанки записаны
                    try
                    {
                        return Json(new { success = true, result = qqfilename });
                    }
                    catch (Exception ex)
                    {
                        return Json(new { success = false, error = ex.Message, crash = true });
                    }
                }
                return Json(new { success = true, continueUpload = true });
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged through CreateAndLogError and returned in the JSON
                // content field, not as an HTTP error status.
                var error = await CreateAndLogError(ex, "Ошибка выполнения операции", "");
                return Json(new { success = false, crash = true, content = error });
            }
        }

        public async Task<ActionResult<List<Dictionary<string, object>>>> GetReportByLink([FromBody] ReportEditGetByLinkRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            var iModel = _reportEditModelDxProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
            // The link is resolved entirely by the model; the controller adds only model-state
            // validation.
            var link = await iModel.GetReportByLinkAsync(requestDto.Link, cancellationToken).ConfigureAwait(false);
            return link;
        }

    }
}
