/*
 * Sends server files to the client: backup files, the error log archive and software object files.
 * Each action asks DownloadFileModel to resolve a physical path from the requested file name.
 * DownloadFile then picks a MIME type from that path's extension and returns a FileActionResult.
 */
using Allabex.Core.Web;
using Allabex.WebNext.Core;
using Allabex.Core.WebNext.Models;
using Allabex.WebNext.DbAdmin.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.IO;


namespace Allabex.WebNext.DbAdmin.Controllers
{
	public class SqlFileController : BaseSqlAdminController
	{
		private readonly DownloadFileModel m_downloadFileModel;

		public SqlFileController(DownloadFileModel downloadFileModel, SqlAdminDataSourceStorage sqlAdminDataSourceStorage, ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor) : base(sqlAdminDataSourceStorage, loggerFactory, userSessionAccessor)
		{
			m_downloadFileModel = downloadFileModel;
		}

		[HttpPost]
		public ActionResult DownloadBackupFile([FromBody] DownloadFileParams data)
		{
			string fileName = data.fileName;

			var filePath = m_downloadFileModel.GetBackupFilePath(fileName);

			return DownloadFile(filePath, fileName);
		}

		[HttpPost]
		public ActionResult DownloadErrorLogArchive([FromBody] DownloadFileParams data)
		{
			string fileName = data.fileName;

			var filePath = m_downloadFileModel.GetErrorLogFilePath(fileName);

			// The download is always named ERRORLOG.zip, whatever file name was requested.
			return DownloadFile(filePath, "ERRORLOG.zip");
		}

		[HttpPost]
		public ActionResult DownloadSoftwareObjects([FromBody] DownloadFileParams data)
		{
			string fileName = data.fileName;

			var filePath = m_downloadFileModel.GetSoftwareObjectsFilePath(fileName);

			return DownloadFile(filePath, fileName);
		}

		private ActionResult DownloadFile(string filePath, string fileName)
		{
			// A null or empty resolved path gives 404 before any file is touched.
			if (string.IsNullOrEmpty(filePath))
				return NotFound("filePath is empty");

			// Only the MIME lookup and the building of the result are guarded here, and a failure
			// in either gives 410. The file itself is read when the framework executes the
			// returned result, after this method has returned.
			try
			{
				var fileExtension = Path.GetExtension(filePath);
				var mimeType = MimeTypes.GetMimeType2(fileExtension);

				return new FileActionResult(filePath, fileName, mimeType, Logger);
			}
			catch
			{
				return StatusCode(410);
			}
		}
	}
}
