/*
 * Handles template upload and download for the session's data source, both through a
 * TemplatesStorage built over the injected XML document adapter. Import checks the first posted
 * file, reads it fully into memory and hands the bytes to storage. Storage reports either the new
 * file definition or an error message in the first row of its result. DownloadTemplate fetches one
 * template by link and object code and returns it as a file, turning any failure into status 410
 * with the error text.
 */
using ICSharpCode.SharpZipLib;
using Allabex.Core.Web;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Response;
using Allabex.WebNext.Core.UsersSession;
using Allabex.WebNext.Core.UsersSession.ProjectClasses;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.GZ.Controllers
{
    public class GZTemplateController : BaseController<GZTemplateController>
    {
        private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;
        public GZTemplateController(ILoggerFactory loggerFactory, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter, IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
            m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
        }
        #region Controllers

        /// <summary>
        /// Загрузка шаблона
        /// </summary>
        [HttpPost]
        public async Task<object> Import(string operation, string accept = null, bool? standalone = null, string viewType = "spreadsheet", bool isNewVersionDB = false, CancellationToken token = default)
        {
            var files = HttpContext.Request.Form.Files;
            if (files.Count == 0)
            {
                // A form with no files counts as success with an empty definition, not as an
                // error.
                return Json(new { success = true, message = "", fileDefinition = "" });
            }

            var file = files[0];
            var fileName = Path.GetFileName(file.FileName);
            // objCode is the file name up to its first dot: "ABC.v2.xltx" gives objCode "ABC" and
            // extension "xltx".
            var objCode = fileName?.Split('.').First();
            var extension = Path.GetExtension(fileName).Replace(".", "");

            // accept must hold the extension with a leading dot as a whole entry, so accept
            // ".xltx,.dotx" admits "xltx" and "dotx", not "xlt". When accept is null, no check
            // is made.
            if (accept != null && !System.Text.RegularExpressions.Regex.IsMatch(accept, $@"\.{System.Text.RegularExpressions.Regex.Escape(extension)}(?!\w)"))
            {
                throw new Exception($"#msg#Неподходящий формат файла '{extension}'. <br>Поддерживаемые форматы:'{accept}'");
            }

            if (file.Length <= 0)
            {
                throw new Exception("#msg#Отсутствует прикрепляемый файл");
            }

            byte[] bytes;
            await using (var memoryStream = file.OpenReadStream())
            {
                bytes = await memoryStream.ReadAsyncFull(token);
            }

            // If fewer bytes arrive than the declared length, the read is reported as an
            // unexpected end of stream and nothing is saved.
            if (!(file.Length == bytes.Length))
            {
                throw new UnexpectedEndOfStreamException("Ошибка чтения файла!");
            }

            var arguments = new CommandArguments(base.UserSession.DataSource);
            DataSet rsCommand = await new TemplatesStorage(m_gzXmlDocumentDataAdapter).SaveTemplateAsync(bytes, fileName, objCode, arguments, null, false, null, null, token);
            
            // Column 0 of the first row holds the file definition returned to the client, and
            // column 1 holds an error message; a non-empty message aborts the upload.
            DataRow dataRow = rsCommand.Tables[0].Rows[0];
            string strMesgErr = dataRow[1].ToString();
            if (!String.IsNullOrEmpty(strMesgErr))
            {
                throw new Exception("#msg#" + strMesgErr);
            }

            return Json(new { success = true, message = "", fileDefinition = dataRow[0].ToString() });
        }


        /// <summary>
        /// Выгрузка шаблона документа в xltx формате(dotx-word)
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> DownloadTemplate([FromBody] DownloadTemplateDto identifier, CancellationToken cancellationToken = default)
        {
            try
            {
                var linkList = new List<int>() { identifier.link };

                var (templateName, bytes) = await new TemplatesStorage(m_gzXmlDocumentDataAdapter)
                    .DownloadTemplateAsync(
                        linkList, 
                        identifier.objCode, 
                        new CommandArguments(UserSession.DataSource), 
                        null,
                        null,
                        cancellationToken);
                
                // When the client sends no file name, the stored template's name is used, and its
                // extension selects the MIME type.
                identifier.fileName ??= templateName;
                var mime = MimeTypes.GetMimeType2(Path.GetExtension(identifier.fileName));
                
                return File(bytes, mime, identifier.fileName);
            }
            catch (Exception e)
            {
                // Any failure, including cancellation or a lookup error in storage, becomes status
                // 410 with the exception message in the body.
                return StatusCode(410, new { error = true, message = e.Message });
            }
        }

        #endregion

    }
}
