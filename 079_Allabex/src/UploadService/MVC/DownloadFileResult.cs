/*
 * Streams a whole stored file to the response as an octet-stream attachment, with the service
 * writing the bytes straight into the response body.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;

namespace Allabex.UploadService.MVC
{
    /// <summary>
    /// The whole stored file as an attachment, gzip-compressed when zip is set.
    /// </summary>
    public sealed class DownloadFileResult : ActionResult
    {
        private readonly IUploadService service;
        private readonly string fileLink;
        private readonly bool zip;

        public DownloadFileResult(IUploadService service, string fileLink, bool zip)
        {
            this.service = service;
            this.fileLink = fileLink;
            this.zip = zip;
        }

        public override Task ExecuteResultAsync(ActionContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = "application/octet-stream";
            var disposition = new ContentDispositionHeaderValue("attachment");
            disposition.SetHttpFileName(Path.GetFileName(fileLink.Replace('\\', '/')));
            response.Headers[HeaderNames.ContentDisposition] = disposition.ToString();
            // Set before the body is written, since headers can no longer change once the service
            // starts sending bytes.
            if (zip)
                response.Headers[HeaderNames.ContentEncoding] = "gzip";
            // The copy runs synchronously inside this call, and a completed task is returned
            // afterwards.
            service.ReadFile(fileLink, zip, response.Body);
            return Task.CompletedTask;
        }
    }
}
