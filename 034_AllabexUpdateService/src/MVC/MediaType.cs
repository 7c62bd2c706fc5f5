using System.Web;

namespace Allabex.UpdateService.MVC
{
	/// <summary>
	/// MIME types of downloaded files.
	/// </summary>
	public static class MediaType
	{
		/// <summary>
		/// The MIME type of a file by its extension (application/octet-stream when unknown).
		/// </summary>
		public static string GetMimeByFileName(string fileName)
		{
			return MimeMapping.GetMimeMapping(fileName);
		}
	}
}
