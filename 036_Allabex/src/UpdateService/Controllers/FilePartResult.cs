/*
 * Sends a byte range of an application file as an octet-stream attachment named after the file
 * with a .part suffix. ExecuteResult passes the range bounds to IUpdateService.ReadFilePart, which
 * writes directly to the response body. A false result turns the response into a plain-text 404. A
 * BadHttpRequestException raised during that work becomes a 400 with a fixed message.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Web;

namespace Allabex.UpdateService.Controllers
{
    public sealed class FilePartResult : FileResult
    {
        public FilePartResult(IUpdateService service, string appName, string version, string fileName, long beginByte, long endByte)
            : base("application/octet-stream")
        {
            _service = service;
            _appName = appName;
            _version = version;
            _fileName = fileName;
            _beginByte = beginByte;
            _endByte = endByte;
            // The suffix is appended before directories are stripped, so "bin/app.dll" yields
            // "app.dll.part".
            FileDownloadName = HttpUtility.UrlPathEncode(Path.GetFileName(fileName + ".part"));
        }

        public override void ExecuteResult(ActionContext context)
        {
            HttpResponse response = context.HttpContext.Response;
            try
            {
                response.Headers.Add("Content-Disposition", new[] { "attachment; filename=" + FileDownloadName });
                response.ContentType = ContentType;
                // Both bounds are forwarded unchanged, and how they are interpreted is left to the
                // service.
                if (!_service.ReadFilePart(_appName, _version, _fileName, _beginByte, _endByte, response.Body))
                {
                    // This drops the attachment header set above, so the 404 text is shown as a
                    // plain response rather than saved as a part file.
                    response.Headers.Clear();
                    response.ContentType = "text/plain";
                    response.StatusCode = 404;
                    response.WriteAsync(string.Format("Application: \"{0}\", Version: {{{1}}}, File: \"{2}\" not found.", _appName, _version, _fileName)).GetAwaiter().GetResult();
                }
            }
            catch (BadHttpRequestException)
            {
                // This covers request-level failures raised by the server while the range is being
                // read or written.
                response.Headers.Clear();
                response.StatusCode = 400;
                response.WriteAsync("Ошибка в параметрах").GetAwaiter().GetResult();                
            }            
            
        }

        #region Fields

        private IUpdateService _service;
        private string _appName;
        private string _version;
        private string _fileName;
        private long _beginByte;
        private long _endByte;

        #endregion
    }
}
