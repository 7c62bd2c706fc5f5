// Stands in for the renamed DevExpress office request handling (MKS.Web.Office): the answer with a file
// (AttachmentDocumentHandlerResponse) and the request manager of the browser editors' callbacks, of which
// the stand-in, having no browser editor, handles none.
using System.Collections.Specialized;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

namespace MKS.Web.Office
{
    public abstract class DocumentHandlerResponse
    {
        public System.Text.Encoding ContentEncoding { get; set; }

        public abstract object GetResponseResult();

        public abstract string GetContentType();
    }

    /// <summary>
    /// A file sent to the browser: its bytes, and the content type of its extension when asked to find
    /// it, else application/octet-stream.
    /// </summary>
    public class AttachmentDocumentHandlerResponse : DocumentHandlerResponse
    {
        public Internal.ResponseFileInfo ResponseFile { get; set; }

        public bool AutodetectContentType { get; set; }

        public override object GetResponseResult() => ResponseFile?.Content;

        public override string GetContentType() =>
            AutodetectContentType && ResponseFile != null && new FileExtensionContentTypeProvider().TryGetContentType(ResponseFile.FileName, out var type)
                ? type
                : "application/octet-stream";
    }

    public static class DocumentRequestManager
    {
        /// <summary>
        /// The browser editors' callbacks (commands, paging, hibernation pings): none is handled, so the
        /// caller answers by itself.
        /// </summary>
        public static DocumentHandlerResponse ProcessRequest(HttpRequest request, NameValueCollection query) => null;

        public static DocumentHandlerResponse ProcessRequest(HttpRequest request, IFormCollection form) => null;
    }
}

namespace MKS.Web.Office.Internal
{
    public class ResponseFileInfo
    {
        public ResponseFileInfo(string fileName, byte[] content)
        {
            FileName = fileName;
            Content = content;
        }

        public string FileName { get; }

        public byte[] Content { get; }

        public bool AsAttachment { get; set; }
    }
}
