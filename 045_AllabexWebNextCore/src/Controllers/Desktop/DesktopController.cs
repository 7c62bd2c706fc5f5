/*
 * Serves the HTTP actions for desktops: listing and naming them, renaming, deleting, managing user
 * access and owner, saving images, and moving desktop definitions in and out as JSON files or zip
 * archives. Most actions first check ModelState and return ModelStateError on failure. They then
 * resolve a model for the session's DataSource from an injected ModelProvider and pass the work to
 * DesktopUtils. Actions that handle files stage them in the user's physical uploads folder and
 * call IOHelper.RemoveFiles on that folder. Errors come back in one of three shapes, depending on
 * the action: a 500 result from CreateAndLog500Error, a JSON object with success false, or a JSON
 * array whose first element is "ERROR".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Archiver;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Desktop;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.Exceptions;
using Allabex.Core.Extensions;
using Allabex.Core.IO;
using Allabex.Core.Serialization.Json;
using Allabex.DbClient;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers.Desktop
{
	public class DesktopController : BaseController
	{
		/// <summary>
		/// Hierarchy model source shared by Export, Rename, the user and owner actions, Delete and
		/// GetDesktopList.
		/// </summary>
		private readonly ModelProvider<DesktopHierarchyModel> m_dModelProvider;
		private readonly ZipBuiltinArchiver m_archiver;
		/// <summary>
		/// Used only by GetDesktopList, to look up the master database name for the session's data
		/// source type.
		/// </summary>
		private readonly DbAccessProvider m_dbAccessProvider;

		public DesktopController(ModelProvider<DesktopHierarchyModel> dModelProvider, ZipBuiltinArchiver archiver, DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
		{
			m_dModelProvider = dModelProvider;
			m_archiver = archiver;
			m_dbAccessProvider = dbAccessProvider;
		}
        
        /// <summary>
        /// Загружает массив из заголовков и ссылок на рабочие столы
        /// </summary>
		public async Task<ActionResult<List<DesktopGroupNode>>> GetNames([FromBody] DesktopGroupNodeRequestDto requestDto, [FromServices] ModelProvider<DesktopTabModel> modelProvider, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// Resolves a DesktopTabModel from a provider injected per request, not from the
			// hierarchy provider field.
			var model = modelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
			var res = await model.GetDocNameAsync(requestDto.nodes, cancellationToken);

			return res;
		}

		[HttpPost]
		public async Task<ActionResult> ImportJarsFromFile(CancellationToken cancellationToken)
		{
			var error = string.Empty;

			var upl = PathProvider.GetUserPhysicalUploads(UserSession);
			// Directory.CreateDirectory returns the existing directory if ImportJars is already
			// there, and RemoveFiles on the uploads folder runs after it.
			var importDir = Directory.CreateDirectory(Path.Combine(upl, "ImportJars"));
            IOHelper.RemoveFiles(upl);

            // Читаем файл
            var fileName = await DesktopUtils.GetImportFileAsync(HttpContext, importDir);
			var name = Path.GetFileName(fileName);
			var ext = Path.GetExtension(name);

			// The comparison is exact and case-sensitive, so "jars.JSON" takes the error branch.
			if (ext != ".json")
			{
				return Json(new object[] { "ERROR", error });
			}

			var text = await System.IO.File.ReadAllTextAsync(fileName, cancellationToken);
			// The file content is not parsed; it is sent back as a single JSON string for the
			// client to decode.
			return Json(text);
		}

		public ActionResult ExportJars([FromForm] DesktopExportJarsRequestDto requestDto)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			var date = DateTime.Now;
			// Uses server local time, formatted as day.month.year_hourminutesecond, so two exports
			// in the same second get the same download name.
			var fileDate = date.ToString("dd.MM.yyyy_HHmmss");
			var downloadFileName = $"jars_{fileDate}.json";
			// The group text from the form is returned byte for byte as UTF-8 and is not checked
			// to be JSON.
			var fi = Encoding.UTF8.GetBytes(requestDto.group);

			return new FileContentResult(fi, "application/octet-stream") { FileDownloadName = downloadFileName };
		}

		public object ExportJarsSend([FromBody] DesktopExportJarsSendRequestDto requestDto)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// A new Guid per call gives a distinct file, e.g. guid g gives the stored name
			// "upload_jars_g.json" and the httpPath "jars_g.json".
			var f = $"jars_{Guid.NewGuid()}";
			var n = $"upload_{f}.json";
			var p = PathProvider.IncomesFilesPathPhis(UserSession, n);

			// WriteAllText writes UTF-8 without a BOM, so the length reported below is a byte
			// count, not a character count.
			System.IO.File.WriteAllText(p, requestDto.jars);

			var fi = new FileInfo(p);
			var httpPath = $"{f}.json";

			return new { httpPath = httpPath, path = n, length = fi.Length };
		}

		public async Task<ActionResult> Export([FromForm] DesktopExportRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				// An empty or missing name falls back to "Desktops"; otherwise invalid characters
				// are replaced before the name becomes a folder and archive prefix.
				var archiveName = string.IsNullOrEmpty(requestDto.archiveName) ? "Desktops" : UtilsFile.ReplaceInvalidCharacters(requestDto.archiveName);
				var upl = PathProvider.GetUserPhysicalUploads(UserSession);
				var exportDir = Directory.CreateDirectory(Path.Combine(upl, archiveName));
				// Clears the uploads folder after the export folder is created, before new desktop
				// files are written.
				IOHelper.RemoveFiles(upl);

				var model = m_dModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
				var list = requestDto.links.ToList();
				var result = await DesktopUtils.ExportAsync(list, model, cancellationToken);
				// The Guid suffix makes the archive name differ on every call, while the folder
				// keeps the plain archive name.
				var archiveFileName = $"{archiveName}_{Guid.NewGuid()}.zip";
				var archiveFullPathName = Path.Combine(upl, archiveFileName);

				// Сохраняем файлы
				foreach (var outcome in result.Outcomes)
				{
					// Strips every character that Path.GetInvalidFileNameChars reports for the
					// host platform, e.g. "Sales/Q1" becomes "SalesQ1".
					var name = Path.GetInvalidFileNameChars().Aggregate(outcome.Name, (current, c) => current.Replace(c.ToString(), string.Empty));
					// Each desktop becomes "<link>.<name>.desktop", e.g. link 42 named "Sales"
					// gives "42.Sales.desktop".
					var fileName = Path.Combine(exportDir.FullName, outcome.Link + "." + name + ".desktop");
					// The whole outcome object is serialized, one file per desktop returned by
					// ExportAsync.
					await System.IO.File.WriteAllTextAsync(fileName, JsonSerializationUtils.JsonSerialize(outcome), cancellationToken);
				}

				// Архивируем
				// !!!! Если переводите архиватор на UTF-8 (без бома) точно убедитесь, что он не кладет 
				// файлы с именами в UTF по-русски чтобы потом не было танцев с бубном,
				// кто мог это видеть - так это на контуре 5. 
				m_archiver.PackDir(exportDir.FullName, archiveFullPathName);

				// Отдаем архив
				var fileBytes = await System.IO.File.ReadAllBytesAsync(archiveFullPathName, cancellationToken);
				// The archive is already in memory at this point, so the uploads folder can be
				// cleared before the response is sent.
				IOHelper.RemoveFiles(upl);
				return File(fileBytes, "application/octet-stream", archiveFileName);
			}
			catch (Exception ex)
			{
				// On failure the client receives JSON rather than a file, with omitErrorMessage
				// set.
				return Json(new { success = false, omitErrorMessage = true, error = await CreateAndLogError(ex, "Ошибка выполнения операции") });
			}
		}

		[HttpPost]
		public async Task<ActionResult> SaveImage([FromForm] IdStringRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				// The id is sanitized before it reaches DesktopUtils.SaveImage.
				var id = UtilsFile.ReplaceInvalidCharacters(requestDto.id);
				var res = await DesktopUtils.SaveImage(HttpContext, UserSession, id, cancellationToken);

				return Json(res);
			}
			catch (Exception ex)
			{
				return await CreateAndLog500Error(ex, LocalizableResources.DesktopController_SaveImage_Ошибка_при_сохранении_картинки_на_сервере_);
			}
		}

		public async Task<ActionResult<bool>> Rename([FromBody] DesktopRequestDto requestParams)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				var model = m_dModelProvider.ResolveModel(DataSource);
				// Unlike GetNames and Export, the model here is resolved without the request's
				// cancellation token.
				var res = await DesktopUtils.RenameAsync(requestParams.links, requestParams.name, model);

				return res;
			}
			catch (Exception ex)
			{
				return await CreateAndLog500Error(ex, LocalizableResources.DesktopController_Rename_Ошибка_при_переименовании_рабочего_стола_);
			}
		}
		
		public async Task<ActionResult> GetUsers([FromBody] DesktopRequestDto requestParams)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				var link = requestParams.link;
				var model = m_dModelProvider.ResolveModel(DataSource);

				return Json(await DesktopUtils.GetUsersAsync(link, model));
			}
			catch (Exception ex)
			{
				return await CreateAndLog500Error(ex, LocalizableResources.DesktopController_GetUsers_Ошибка_назначения_доступа_);
			}
		}

		public async Task<ActionResult> SetUsers([FromBody] DesktopRequestDto requestParams)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				var link = requestParams.link;
				// In this request, link is the desktop and links carries the users to grant access
				// to.
				var users = requestParams.links.ToList();
				var model = m_dModelProvider.ResolveModel(DataSource);

				return Json(await DesktopUtils.SetUsersAsync(link, users, model));
			}
			catch (Exception ex)
			{
				// Errors come back as ["ERROR", message] rather than a 500, so the client must
				// check the array shape.
				return Json(new object[] { "ERROR", await CreateAndLogError(ex, LocalizableResources.DesktopController_GetUsers_Ошибка_назначения_доступа_) });
			}
		}

		public async Task<ActionResult> ResetUsers([FromBody] DesktopRequestDto requestParams)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				var link = requestParams.link;
				var model = m_dModelProvider.ResolveModel(DataSource);

				return Json(await DesktopUtils.ResetUsersAsync(link, model));
			}
			catch (Exception ex)
			{
				return Json(new object[] { "ERROR", await CreateAndLogError(ex, LocalizableResources.DesktopController_ResetUsers_Ошибка_снятия_доступа_) });
			}
		}

		public async Task<ActionResult> SetOwner([FromBody] DesktopRequestDto requestParams)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				var link = requestParams.link;
				var owner = requestParams.owner;
				var model = m_dModelProvider.ResolveModel(DataSource);

				return Json(await DesktopUtils.SetOwnerAsync(link, owner, model));
			}
			catch (Exception ex)
			{
				return Json(new object[] { "ERROR", await CreateAndLogError(ex, LocalizableResources.DesktopController_SetOwner_Ошибка_назначения_владельца_) });
			}
		}

		public async Task<ActionResult> Delete([FromBody] DesktopRequestDto requestParams)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				// Several desktops can be deleted in one call through the links list.
				var links = requestParams.links;
				var model = m_dModelProvider.ResolveModel(DataSource);

				return Json(await DesktopUtils.DeleteAsync(links, model));
			}
			catch (Exception ex)
			{
				return await CreateAndLog500Error(ex, LocalizableResources.DesktopController_Delete_Ошибка_при_удалении_рабочего_стола_);
			}
		}

		public async Task<ActionResult<DesktopHierarchyOutcome>> GetDesktopList([FromBody] DesktopRequestDto requestParams, CancellationToken cancellationToken = default)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			var connectionSettings = UserSession.ConnectionSettings;
			// Only users with separated data trigger the master database lookup.
			if (connectionSettings.UserType == UserTypes.UserWithSeparatedData)
			{
				var masterDatabaseName = m_dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType).GetMasterDatabase();

				if (!string.IsNullOrEmpty(masterDatabaseName))
				{
					// Thrown when a master database name is returned, and thrown outside the try
					// block, so CreateAndLog500Error does not handle it.
					throw new SoftException(LocalizableResources.DesktopController_GetDesktopList_Пользователь_не_зарегистрирован_в_указанной_базе_данных_);
				}
			}

			try
			{
				var model = m_dModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
				// The chekExists flag from the request is passed through unchanged to
				// GetDesktopListAsync.
				var result = await DesktopUtils.GetDesktopListAsync(model, requestParams.chekExists, cancellationToken);

				return result;
			}
			catch (Exception ex)
			{
				return await CreateAndLog500Error(ex, LocalizableResources.DesktopController_GetDesktopList_Ошибка_при_определении_списка_рабочих_столов_);
			}
		}
	}
}
