/*
 * FileResult that streams one file of an application version from UpdateService straight into the
 * response, with the zip flag passed to the service's ReadFile. If the service reports the file
 * missing, it replaces the output with a 404 text message. The MIME type comes from the file name
 * and falls back to application/octet-stream.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Web;
using System.Web.Mvc;

namespace Allabex.UpdateService.MVC
{
    public sealed class DownloadFileResult : FileResult
    {
        private UpdateService service;
        private string appName;
        private string version;
        private string fileName;
        private bool zip;

        public DownloadFileResult(UpdateService service, string appName, string version, string fileName, bool zip)
            : base(MediaType.GetMimeByFileName(fileName) ?? "application/octet-stream")
        {
            this.service = service;
            this.appName = appName;
            this.version = version;
            this.fileName = fileName;
            this.zip = zip;
            // Only the last path segment becomes the download name, URL-path-encoded. For example,
            // "bin/My App.dll" becomes "My%20App.dll".
            this.FileDownloadName = HttpUtility.UrlPathEncode(Path.GetFileName(fileName));
        }

        protected override void WriteFile(HttpResponseBase response)
        {
            // The gzip header is added before writing, matching the zip flag that ReadFile
            // receives.
            if (this.zip)
                response.AppendHeader("Content-Encoding", "gzip");

            if (!service.ReadFile(appName, version, fileName, zip, response.OutputStream))
            {
                // Headers and buffered content are cleared so that Content-Encoding and the
                // download name do not go out with the error text. Doubled braces print literally,
                // so the version shows as {1.0}.
                response.ClearHeaders();
                response.ClearContent();
                response.ContentType = "text/plain";
                response.StatusCode = 404;
                response.Write(string.Format("Application: \"{0}\", Version: {{{1}}}, File: \"{2}\" not found.", appName, version, fileName));
            }
        }
    }
}
