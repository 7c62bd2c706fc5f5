/*
 * Sends an image stream as an MVC file result, taking the content type from the stream's name and
 * falling back to application/octet-stream when MediaType finds no match.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Allabex.UpdateService.Adapters;

namespace Allabex.UpdateService.MVC
{
    public sealed class ImageResult : FileResult
    {
        private ImageStream imageStream;

        public ImageResult(ImageStream imageStream) : base(GetImageContentType(imageStream))
        {
            this.imageStream = imageStream;
        }

        public static string GetImageContentType(ImageStream imageStream)
        {
            return MediaType.GetMimeByFileName(imageStream.Name) ?? "application/octet-stream";
        }

        protected override void WriteFile(HttpResponseBase response)
        {
            // The stream is disposed after copying, so the result owns it.
            using (imageStream)
            {
                imageStream.CopyTo(response.OutputStream);
            }
        }
    }
}
