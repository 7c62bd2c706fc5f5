/*
 * Streams a whole application file from the update service as an attachment download, or answers
 * 404 with a plain-text message when the service reports the file cannot be read. The constructor
 * only captures the request parameters and derives the content type and download name. The read
 * happens later in ExecuteResult, where IUpdateService.ReadFile writes straight into the response
 * body.
 */
using System.IO;
using System.Web;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;

namespace Allabex.UpdateService.Controllers
{
    public sealed class DownloadFileResult : FileResult
    {
        public DownloadFileResult(IUpdateService service, string appName, string version, string fileName, bool zip)
            : base(GetContentType(fileName))
        {
            _service = service;
            _appName = appName;
            _version = version;
            _fileName = fileName;
            _zip = zip;
            // Directory parts are dropped and the name is URL-path-encoded for the header, e.g.
            // "bin/my app.dll" becomes "my%20app.dll".
            FileDownloadName = HttpUtility.UrlPathEncode(Path.GetFileName(fileName));

        }

        private static string GetContentType(string fileName)
        {
            var provider = new FileExtensionContentTypeProvider();
            string contentType;
            // An unknown or missing extension falls back to a generic binary type.
            if (!provider.TryGetContentType(fileName, out contentType))
                contentType = "application/octet-stream";

            return contentType;
        }

        public override void ExecuteResult(ActionContext context)
        {
            HttpResponse response = context.HttpContext.Response;
            // The same flag is passed to ReadFile, and the header tells clients to gunzip the
            // body.
            if (_zip)
                response.Headers.Add("Content-Encoding", "gzip");

            response.Headers.Add("Content-Disposition", new[] { "attachment; filename=" + FileDownloadName });
            response.ContentType = ContentType;
            if (!_service.ReadFile(_appName, _version, _fileName, _zip, response.Body))
            {
                // Clearing the headers removes the gzip and attachment headers, so the error text
                // is not treated as a compressed download.
                response.Headers.Clear();
                response.ContentType = "text/plain";
                response.StatusCode = 404;

                // The doubled braces print the version wrapped in braces, e.g. Version: {1.2}. The
                // call blocks because ExecuteResult is synchronous.
                response.WriteAsync(string.Format("Application: \"{0}\", Version: {{{1}}}, File: \"{2}\" not found.", _appName, _version, _fileName)).GetAwaiter().GetResult();
            }
        }

        #region Fields

        private IUpdateService _service;
        private string _appName;
        private string _version;
        private string _fileName;
        private bool _zip;

        #endregion
    }
}
