/*
 * Checks files against a rule set loaded from GzDocumentValidationAdapter and records each outcome
 * through the same adapter. ValidateDocument handles one file and ValidateMultipleDocuments
 * handles a batch. Both require a second rules table with rows and fetch document fields data only
 * when a type 4 rule exists. Both resolve file links to stored paths and download each file for
 * DocValidationService. Early failures return success false with reset true for a single file,
 * while the batch turns each file's failure into a Warning entry.
 */
using System.Threading.Tasks;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.GZ.Service.Document;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Dto.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.WebNext.GZ.Service.DocValidationService;
using Allabex.Utilities;

namespace Allabex.WebNext.GZ.Controllers
{
    public class DocumentValidationController : BaseController
    {
        private readonly IImagesListProvider _imagesListProvider;
        private readonly ImagesListAdapter _imagesListAdapter;

        public DocumentValidationController(BaseControllerDeps deps, IImagesListProvider imagesListProvider, ImagesListAdapter imagesListAdapter) : base(deps)
        {
            _imagesListProvider = imagesListProvider;
            _imagesListAdapter = imagesListAdapter;
        }
        
        public async Task<IActionResult> ValidateDocument(int nLink, string filePath, int fileLink, string objCode, int docLink, [FromServices] DocValidationService docValidationService, [FromServices] GzDocumentValidationAdapter gzDocumentValidationAdapter, CancellationToken cancellationToken)
        {
            // Table 1 of this DataSet holds the rule rows, each with an int "type" column; table 0
            // is not read here, and the whole set is passed on to ValidateAsync.
            var rulesDataSet = await gzDocumentValidationAdapter.GetValidationRulesAsync(nLink, cancellationToken);
            
            // Fewer than two tables and an empty second table give the same not-found reply, so
            // the caller cannot tell them apart.
            if (rulesDataSet.Tables.Count < 2)
            {
                return Ok(new GZDocValidationResponceDto() { success = false, error = "Правила для проверки не найдены", reset = true });
            }
            if (rulesDataSet.Tables[1].Rows.Count == 0)
            {
                return Ok(new GZDocValidationResponceDto() { success = false, error = "Правила для проверки не найдены", reset = true });
            }

            
            // When fileLink passes the check, the path stored for that link replaces the filePath
            // argument; if the lookup returns null or lacks the key, filePath is used as given.
            if (!Utils.IsNullOrEmpty(fileLink))
            {
                var dictResult = await _imagesListAdapter.GetFilePathsAsync(new List<string> { fileLink.ToString() }, cancellationToken);
                if (dictResult != null && dictResult.Value.TryGetValue(fileLink.ToString(), out var filePathByLink))
                {
                    filePath = filePathByLink;    
                }
            }

            // The tuple carries the stream first and the file info second; the stream is owned
            // here and disposed in the finally block on every exit, including the file-not-found
            // return.
            var fileStreamInfo = await _imagesListProvider.DownloadFileAsync(filePath, false, false, cancellationToken);
            var fileStream = fileStreamInfo.Item1;
            
            try
            {
                var fileInfo = fileStreamInfo.Item2; 
                if (fileInfo?.FileName == null)
                {
                    // This branch answers through Json rather than Ok, but with the same success,
                    // error and reset fields.
                    return Json(new { success = false, error = "Файл не найден", reset = true});    
                }
    
                // Only the presence of at least one rule with type 4 matters; with none, fields
                // data is an empty string and no document lookup runs.
                var hasType4 = rulesDataSet.Tables[1].Rows.Cast<DataRow>().FirstOrDefault(row => ((int) row["type"]) == 4) != null;
                string fieldsData;
                try
                {
                    fieldsData = hasType4 ? await gzDocumentValidationAdapter.GetDocumentFieldsDataAsync(docLink, objCode, cancellationToken) : string.Empty;
                }
                catch (Exception e)
                {
                    // An exception while fetching fields data becomes a failure reply carrying its
                    // message instead of an error status.
                    return Ok(new GZDocValidationResponceDto() { success = false, error = e.Message, reset = true });
                }
                
                var data = await docValidationService.ValidateAsync<GZDocValidationResponceDto>(fileStream, fileInfo.FileName, rulesDataSet, fieldsData, cancellationToken);
                // The status is stored for fileLink under rule set nLink before the result is
                // returned, so a failure here leaves the client with no validation data.
                await gzDocumentValidationAdapter.SetDocValidationStatusAsync(fileLink, data.status, nLink, cancellationToken);

                return Ok(data);
            }
            finally
            {
                if (fileStream != null)
                {
                    await fileStream.DisposeAsync();    
                }
            }
        }

        public async Task<IActionResult> ValidateMultipleDocuments([FromBody] GZDocValidationRequestDto requestDto, [FromServices] DocValidationService docValidationService, [FromServices] GzDocumentValidationAdapter gzDocumentValidationAdapter, CancellationToken cancellationToken)
        {
            // The same two checks on the rules DataSet run once for the whole batch, before any
            // file is touched.
            var rulesDataSet = await gzDocumentValidationAdapter.GetValidationRulesAsync(requestDto.RuleLink, cancellationToken);
            
            if (rulesDataSet.Tables.Count < 2)
            {
                return Ok(new GZDocValidationResponceDto() { success = false, error = "Правила для проверки не найдены", reset = true });
            }
            if (rulesDataSet.Tables[1].Rows.Count == 0)
            {
                return Ok(new GZDocValidationResponceDto() { success = false, error = "Правила для проверки не найдены", reset = true });
            }

            // Fields data is fetched once from DocLink and ObjCode and shared by every file in the
            // batch.
            var hasType4 = rulesDataSet.Tables[1].Rows.Cast<DataRow>().FirstOrDefault(row => ((int) row["type"]) == 4) != null;
            string fieldsData;
            try
            {
                fieldsData = hasType4 ? await gzDocumentValidationAdapter.GetDocumentFieldsDataAsync(requestDto.DocLink, requestDto.ObjCode, cancellationToken) : string.Empty;
            }
            catch (Exception e)
            {
                return Ok(new GZDocValidationResponceDto() { success = false, error = e.Message, reset = true });
            }
            
            var validationResults = new List<FileValidationResult>();
            
            // Each file is handled in its own try, so an exception for one file is recorded as a
            // Warning entry and the loop moves on to the next.
            foreach (var file in requestDto.FilesDesc)
            {
                try
                {
                    if (!Utils.IsNullOrEmpty(file.Link))
                    {
                        var dictResult = await _imagesListAdapter.GetFilePathsAsync(new List<string> { file.Link.ToString() }, cancellationToken);
                        if (dictResult != null && dictResult.Value.TryGetValue(file.Link.ToString(), out var filePathByLink))
                        {
                            // The resolved path is written back into the request's FileDesc and
                            // then used for the download.
                            file.Path = filePathByLink;    
                        }
                    }
                    
                    var fileStreamInfo = await _imagesListProvider.DownloadFileAsync(file.Path, false, false, cancellationToken);
                    var fileStream = fileStreamInfo.Item1;
                    
                    try
                    {
                        var fileInfo = fileStreamInfo.Item2; 
                        // A missing file name adds a Warning entry; the continue still runs the
                        // finally block, so the stream is disposed.
                        if (fileInfo?.FileName == null)
                        {
                            validationResults.Add(new FileValidationResult
                            {
                                link = file.Link,
                                validation = new GZDocValidationResponceDto
                                {
                                    success = false,
                                    error = "Файл не найден",
                                    status = RuleValidationStatus.Warning
                                }
                            });
                            continue;
                        }

                        var data = await docValidationService.ValidateAsync<GZDocValidationResponceDto>(fileStream, fileInfo.FileName, rulesDataSet, fieldsData, cancellationToken);
                        // The status is stored per file link under RuleLink; if this throws, the
                        // outer catch replaces the file's result with a Warning entry.
                        await gzDocumentValidationAdapter.SetDocValidationStatusAsync(file.Link, data.status, requestDto.RuleLink, cancellationToken);

                        validationResults.Add(new FileValidationResult
                        {
                            link = file.Link,
                            validation = data
                        });
                    }
                    finally
                    {
                        if (fileStream != null)
                        {
                            await fileStream.DisposeAsync();    
                        }
                    }
                }
                catch (Exception e)
                {
                    validationResults.Add(new FileValidationResult
                    {
                        link = file.Link,
                        validation = new GZDocValidationResponceDto
                        {
                            success = false,
                            error = e.Message,
                            status = RuleValidationStatus.Warning
                        }
                    });
                }
            }

            // success is true even when every file failed, so callers must inspect each entry in
            // data.
            return Ok(new GZMultipleDocValidationResponceDto
            {
                success = true,
                reset = false,
                data = validationResults
            });
        }
    }
}
