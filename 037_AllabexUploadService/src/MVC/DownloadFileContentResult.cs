/*
 * MVC file result that sends a byte range of a stored file as application/octet-stream, named by
 * the URL-path-encoded file name. MVC calls WriteFile when the result runs. The gzip header is
 * added only when the part returned by the upload service says it is zipped, not merely because
 * zip was requested.
 */
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Allabex.UploadService.MVC
{
	public sealed class DownloadFileContentResult : FileResult
	{
		#region Fields

		private UploadService service;
		private string fileLink;
		private long beginByte;
		private long endByte;
		private bool zip;

		#endregion

		#region Constructors

		public DownloadFileContentResult(UploadService service, string fileLink, long beginByte, long endByte, bool zip)
			: base("application/octet-stream")
		{
			this.service = service;
			this.fileLink = fileLink;
			this.beginByte = beginByte;
			this.endByte = endByte;
			this.zip = zip;
			this.FileDownloadName = HttpUtility.UrlPathEncode(Path.GetFileName(fileLink));
		}

		#endregion

		#region Overrides

		protected override void WriteFile(HttpResponseBase response)
		{
			var content = service.GetFileContent(fileLink, beginByte, endByte, zip);
			if (content.Zipped)
				response.AppendHeader("Content-Encoding", "gzip");
			using (var stream = new MemoryStream(content.Content))
			{
				stream.CopyTo(response.OutputStream);
			}
		}

		#endregion
	}
}
