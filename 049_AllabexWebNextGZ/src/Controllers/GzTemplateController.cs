/*
 * Handles upload and download of templates through TemplatesStorage, which is built on the
 * injected XML document adapter for each request. Import reads the first posted file and checks
 * its extension against an optional accept list. It then checks the file length, reads all bytes
 * and stores them, and turns a non-empty error column in the result into an exception.
 * DownloadTemplate fetches one template by link and object code and returns it as a file, or 410
 * with the message on any exception.
 */
using ICSharpCode.SharpZipLib.Zip;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.IO.Compression;
using Allabex.WebNext.GZ.Models;
using DocumentFormat.OpenXml.Spreadsheet;
using Allabex.Core.Web;
using Allabex.WebNext.GZ.Models.Adapters;
using Path = System.IO.Path;
using File = System.IO.File;

namespace Allabex.WebNext.GZ.Controllers
{
    public class GzTemplateController : BaseController
    {
        private readonly GzXmlDocumentDataAdapter _gzXmlDocumentDataAdapter;

        public GzTemplateController(BaseControllerDeps deps,
            GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter) : base(deps: deps)
        {
            _gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
        }

        /// <summary>
        /// Импорт файлов
        /// </summary>
        /// <param name="accept">
        /// Разрешенные форматы в виде .doc или .pdf
        /// </param>
        [HttpPost]
        public async Task<object> Import(string operation, string accept = null, bool? standalone = null, string viewType = "spreadsheet", bool isNewVersionDB = false, CancellationToken token = default)
        {
            // An upload with no files is not an error and returns success with empty fields.
            IFormFileCollection files = HttpContext.Request.Form.Files;
            if (files.Count == 0)
            {
                return Json(new
                {
                    success = true,
                    nameFile = "",
                    error = ""
                });
            }
            // Only the first file is used; any other posted files are ignored.
            IFormFile file = files[0];
            string fileName = Path.GetFileName(file.FileName);
            // Takes the text before the first dot, so "report.v2.docx" gives "report" while
            // Path.GetExtension gives ".docx", and ext becomes "docx".
            string mainName = fileName?.Split('.').First();
            string ext = Path.GetExtension(fileName).Replace(".", "");

            if (accept is not null)
            {
                // The extension must appear in the accept string as a whole entry, and letter case
                // must match.
                if (!System.Text.RegularExpressions.Regex.IsMatch(accept, $@"\.{System.Text.RegularExpressions.Regex.Escape(ext)}(?!\w)"))
                    throw new Exception($"#msg#Неподходящий формат файла '{ext}'. <br>Поддерживаемые форматы:'{accept}'");
            }
            
            // The format check runs first, so an empty file with a wrong extension reports the
            // format error.
            if (file.Length <= 0)
                throw new Exception("#msg#Отсутствует прикрепляемый файл");
            
            Stream fileStream = file.OpenReadStream();

            byte[] bytes;

            // The finally block disposes the stream even when the read throws or is cancelled.
            try
            {
                bytes = await fileStream.ReadAsyncFull(token);
            }
            finally
            {
                if (fileStream != null)
                    await fileStream.DisposeAsync();
            }

            // Compares the declared upload length with the bytes actually read, so a short read is
            // rejected before anything is stored.
            if (file.Length != bytes.Length)
                throw new ICSharpCode.SharpZipLib.UnexpectedEndOfStreamException("Ошибка чтения файла!");
            

            // lastEditDateTime is passed as null; isNewVersionDB and the token come straight from
            // the request.
            var dataSet = await new TemplatesStorage(_gzXmlDocumentDataAdapter)
                .SaveTemplateAsync(bytes, fileName, mainName, lastEditDateTime: null, isNewVersionDB, token);
            
            // Reads the first row of the first table, so a result without tables or rows throws
            // here; column 1 holds the error text.
            var row = dataSet.Tables[0].Rows[0];
            string error = row[1].ToString();

            return !string.IsNullOrEmpty(error)
                ? throw new Exception("#msg#" + error)
                : Json(new
                {
                    success = true,
                    nameFile = "",
                    error = row[0].ToString()
                });
        }

        /// <summary>
        /// Every failure, including a missing template, is reported as status 410 with failure and
        /// message fields instead of as an exception.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> DownloadTemplate([FromBody]DownloadTemplateDto identifier, CancellationToken cancellationToken = default)
        {
            try
            {
                // The storage call takes a list, so the single link is wrapped in a one-element
                // list.
                List<int> linkList = [identifier.link];
                var t = await new TemplatesStorage(_gzXmlDocumentDataAdapter)
                    .DownloadTemplateAsync(linkList, identifier.objCode, cancellationToken);
                var (templateName, bytes) = t;

                // Если на основе шаблона создается документ, то бинарные данные передаются через древовидную ссылку
                // Если фронт не передает название документа, то название документа берется из имени шаблона
                identifier.fileName ??= templateName;

                // The MIME type follows the final file name's extension, so a name sent by the
                // front end decides the type, for example "act.docx" is looked up by ".docx".
                string mime = MimeTypes.GetMimeType2(Path.GetExtension(identifier.fileName));

                return File(bytes, mime, identifier.fileName);
            }
            catch (Exception e)
            {
                return StatusCode(410, new
                {
                    failure = true,
                    message = e.Message
                });
            }
        }
    }

    /// <summary>
    /// Request body for DownloadTemplate; fileName may be left null, and the template's own name is
    /// then used.
    /// </summary>
    public class DownloadTemplateDto
    {
        /// <summary>
        /// Древовидная ссылка
        /// </summary>
        public int link { get; set; }

        /// <summary>
        /// Объектный код
        /// </summary>
        public string objCode { get; set; }

        /// <summary>
        /// Имя файла
        /// </summary>
        public string fileName { get; set; }
    }
}
