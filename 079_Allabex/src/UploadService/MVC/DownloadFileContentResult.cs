/*
 * Answers a download request with one byte range of a stored file, read whole through the service
 * and then written as an octet-stream attachment named after the file.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;

namespace Allabex.UploadService.MVC
{
    /// <summary>
    /// One byte range of the stored file as an attachment; the range is read into memory first.
    /// Content-Encoding gzip is set only when the service did compress the part.
    /// </summary>
    public sealed class DownloadFileContentResult : ActionResult
    {
        private readonly IUploadService service;
        private readonly string fileLink;
        private readonly long beginByte;
        private readonly long endByte;
        private readonly bool zip;

        public DownloadFileContentResult(IUploadService service, string fileLink, long beginByte, long endByte, bool zip)
        {
            this.service = service;
            this.fileLink = fileLink;
            this.beginByte = beginByte;
            this.endByte = endByte;
            this.zip = zip;
        }

        public override async Task ExecuteResultAsync(ActionContext context)
        {
            // Read before any header is set, so a failure here leaves the response untouched.
            var content = service.GetFileContent(fileLink, beginByte, endByte, zip);
            var response = context.HttpContext.Response;
            response.ContentType = "application/octet-stream";
            var disposition = new ContentDispositionHeaderValue("attachment");
            // Backslashes become slashes so the last segment is taken as the name on any platform:
            // "docs\a.pdf" gives "a.pdf".
            disposition.SetHttpFileName(Path.GetFileName(fileLink.Replace('\\', '/')));
            response.Headers[HeaderNames.ContentDisposition] = disposition.ToString();
            // The flag comes back from the service, so the header follows what was actually
            // compressed, not what was asked for.
            if (content.Zipped)
                response.Headers[HeaderNames.ContentEncoding] = "gzip";
            await response.Body.WriteAsync(content.Content, 0, content.Content.Length);
        }
    }
}
