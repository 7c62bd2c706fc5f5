/*
 * Sends a byte range of one file from one application version as an octet-stream download. The
 * constructor only stores the request parameters. The work happens later, when MVC calls
 * WriteFile, which passes reading to the update service and turns a false result into a plain-text
 * 404.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Allabex.UpdateService.DOM;
using Allabex.UpdateService.MVC;

namespace Allabex.UpdateService.MVC
{
	public sealed class FilePartResult : FileResult
	{
		private UpdateService service;
		private string appName;
		private string version;
		private string fileName;
		private long beginByte;
		private long endByte;

		/// <summary>
		/// Создаёт результат обработки запроса получения части файла.
		/// </summary>
		/// <param name="service">Служба записи версий.</param>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Номер версии.</param>
		/// <param name="fileName">Имя файла.</param>
		/// <param name="beginByte">Начальный байт.</param>
		/// <param name="endByte">Последний байт.</param>
		public FilePartResult(
			UpdateService service,
			string appName,
			string version, 
			string fileName,
			long beginByte,
			long endByte)
			: base("application/octet-stream")
		{
			this.service = service;
			this.appName = appName;
			this.version = version;
			this.fileName = fileName;
			this.beginByte = beginByte;
			this.endByte = endByte;
			// Path.GetFileName drops any directory part before the suffix is added and the name is
			// URL-encoded, so "bin/app.dll" becomes "app.dll.part".
			FileDownloadName = HttpUtility.UrlPathEncode(Path.GetFileName(fileName + ".part"));
		}

		protected override void WriteFile(HttpResponseBase response)
		{
			// The service writes straight into the response stream. On failure, the headers and
			// any content already buffered are cleared before the error text is sent.
			if (!service.ReadFilePart(appName, version, fileName, beginByte, endByte, response.OutputStream))
			{
				response.ClearHeaders();
				response.ClearContent();
				response.ContentType = "text/plain";
				response.StatusCode = 404;
				// The doubled braces print the version inside braces, so version "1.2" appears as
				// {1.2}.
				response.Write(string.Format("Application: \"{0}\", Version: {{{1}}}, File: \"{2}\" not found.", appName, version, fileName));
			}
		}
	}
}
