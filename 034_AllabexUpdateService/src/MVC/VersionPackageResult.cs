using System;
using System.Web;
using System.Web.Mvc;

namespace Allabex.UpdateService.MVC
{
	/// <summary>
	/// Sends a whole version of an application as a zip named "{appName}_{version}.zip"; 404 when
	/// the version is not there.
	/// </summary>
	public sealed class VersionPackageResult : FileResult
	{
		private UpdateService service;
		private string appName;
		private string version;

		public VersionPackageResult(UpdateService service, string appName, string version)
			: base("application/zip")
		{
			this.service = service;
			this.appName = appName;
			this.version = version;
			this.FileDownloadName = HttpUtility.UrlPathEncode(string.Format("{0}_{1}.zip", appName, version));
		}

		protected override void WriteFile(HttpResponseBase response)
		{
			if (!service.GetVersionPackage(appName, version, response.OutputStream))
			{
				response.ClearHeaders();
				response.ClearContent();
				response.ContentType = "text/plain";
				response.StatusCode = 404;
				response.Write(string.Format("Application: \"{0}\", Version: {{{1}}} not found.", appName, version));
			}
		}
	}
}
