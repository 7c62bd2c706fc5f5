/*
 * Serves document operations by passing request data to injected adapters and returning their
 * results as JSON or raw objects. The two generation endpoints and AttachPrintFiles each build a
 * fresh DocumentationGenerator from the same four stored adapters, the current UserSession and a
 * PrintGenerator, so no generator state survives between requests. BindDssvXls validates an
 * uploaded spreadsheet path inside the common uploads folder, parses the file into a DataTable and
 * appends it to the request's document data before calling the bind adapter. The date endpoints
 * forward to the date adapter methods and turn a null reply into an exception. Encrypt and Decrypt
 * pass straight through to CryptoManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.WebNext.Controllers.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using Autofac;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Error;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.DbClient;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.WebNext.GZ.Models.GridImport;
using Allabex.WebNext.GZ.Models.Utils;
using Allabex.WebNext.GZ.Service.PrintDocument;
using Allabex.Webservice.Client;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.GZ.Controllers
{
	/// <summary>
	/// Контроллер документов
	/// </summary>
	public class GzDocumentController : BaseController
	{
		#region Конструктор

		/// <summary>
		/// Контроллер
		/// </summary>
		public GzDocumentController(BaseControllerDeps deps, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter,
			HtmlReportAdapter htmlReportAdapter, GzPrimaryFilesAdapter gzPrimaryFilesAdapter,
			SettingsAdapter settingsAdapter, SearchDocAdapter searchDocAdapter) : base(deps)
		{
			// These four adapters are reused by every DocumentationGenerator this controller
			// builds, so all generation calls in a request share them.
			m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
			m_htmlReportAdapter = htmlReportAdapter;
			m_gzPrimaryFilesAdapter = gzPrimaryFilesAdapter;
			m_settingsAdapter = settingsAdapter;
		}

		#endregion

		#region Приватные свойства

		/// <summary>
		/// Адаптер данных
		/// </summary>
		private GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;

		/// <summary>
		/// Адаптер документов
		/// </summary>
		private HtmlReportAdapter m_htmlReportAdapter;

		/// <summary>
		/// Адаптер вложенный файлов
		/// </summary>
		private GzPrimaryFilesAdapter m_gzPrimaryFilesAdapter;

		/// <summary>
		/// Адаптер настроек
		/// </summary>
		private SettingsAdapter m_settingsAdapter;

		#endregion

		#region Обработка работы хранимых процедур ActionMethods

		/// <summary>
		/// Генерация документации
		/// </summary>
		public async Task<ActionResult> GenerateDocumentation([FromBody] GZDocumentIdentifierDocumentationRequestDto requestDto, [FromServices]IImagesListProvider imagesListProvider, [FromServices] PrintGenerator generator, [FromServices] DbAccessProvider dbAccessProvider, CancellationToken cancellationToken)
		{
			var documentGenerator = new DocumentationGenerator(m_settingsAdapter, m_gzXmlDocumentDataAdapter,
				imagesListProvider, m_htmlReportAdapter, m_gzPrimaryFilesAdapter, UserSession, generator);
			// The generator returns only a file name, which is wrapped as { FileName } so the
			// client can fetch the file by name later.
			var fileName = await documentGenerator.GenerateDocumentation(requestDto.identifier, cancellationToken);
			return Json(new { FileName = fileName });
		}

		/// <summary>
		/// Добавляет шаблоны к печатным вход. файлам
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="imagesListProvider"></param>
		/// <param name="generator"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<ActionResult> AttachPrintFiles([FromBody] GZDocumentIdentifierDocumentationRequestDto requestDto,
			[FromServices] IImagesListProvider imagesListProvider, [FromServices] PrintGenerator generator,
			CancellationToken cancellationToken)
		{
			var documentationGenerator = new DocumentationGenerator(m_settingsAdapter, m_gzXmlDocumentDataAdapter,
				imagesListProvider, m_htmlReportAdapter, m_gzPrimaryFilesAdapter, UserSession, generator);

			// Attachability is checked only for the first link, and only when LinkList is not
			// empty; an empty list skips both this check and the save below, yet the method still
			// reports true.
			if (requestDto.identifier.LinkList.Count != 0 && !await documentationGenerator.AttachableDocAsync(
				    requestDto.identifier.LinkList[0],
				    requestDto.identifier.CodeFile,
				    requestDto.identifier.DocumentCode,
				    cancellationToken))
			{
				// false tells the client the document, file code and link combination cannot take
				// an attached template file.
				return Json(false);
			}

			// The extension comes from the client-supplied file name; the base name is replaced
			// below by the file type's name.
			var fileExtension = Path.GetExtension(requestDto.identifier.FileName);
			// Resolves the generated file inside the current user's report-generation folder,
			// which is where the save step reads it from.
			var phisPath = PathProvider.UserRepGenPhysical(UserSession, requestDto.identifier.FileName);

			// Example: a type name "Contract" and a file name "a.docx" give the stored name
			// "Contract.docx".
			var fileName = await m_gzXmlDocumentDataAdapter.GetFileTypeNameByCodeAsync(requestDto.identifier.CodeFile,
				cancellationToken);

			// Saves only against the first link; any further links in LinkList are ignored here.
			if (requestDto.identifier.LinkList.Count != 0)
				await documentationGenerator.SaveGenerateFileAsync(phisPath, fileName + fileExtension,
					requestDto.identifier.LinkList[0], codeFile: requestDto.identifier.CodeFile,
					documentCode: requestDto.identifier.DocumentCode, cancellationToken: cancellationToken);

			return Json(true);
		}

		/// <summary>
		/// Возвращает признак того документ с заданным кодом связан с шаблоном
		/// </summary>
		public async Task<ActionResult> CheckUseTemplateList(
			[FromBody] GZDocumentCheckUseTemplateListRequestDto requestDto, CancellationToken cancellationToken)
		{
			// The literal 2 is forwarded to the adapter unchanged, and its reply is returned to
			// the client as-is.
			var useTempl = await m_gzXmlDocumentDataAdapter.GetTagFileAttachableAsync(requestDto.link, requestDto.code,
				requestDto.documCode, 2, cancellationToken);
			return Json(useTempl);
		}

		/// <summary>
		/// Возвращает строку с кодами документов
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		public async Task<IActionResult> CheckDocEditAnaliticState([FromBody] GZDocumentCheckDocEditAnaliticStateRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			var DocEditAnaliticState = await m_gzXmlDocumentDataAdapter.CheckDocEditAnaliticStateAsync(requestDto.link, requestDto.code, cancellationToken);
			return Json(new { DocEditAnaliticState });
		}
		/// <summary>
		/// Изменение состояния документа
		/// </summary>
		public async Task<object> ChangeAnalitCode([FromBody] GZDocumentChangeAnalitCodeRequestDto requestDto, CancellationToken cancellationToken)
		{
			try
			{
				// The adapter receives the HTML report adapter as well, and its result is returned
				// directly to the caller.
				return await m_gzXmlDocumentDataAdapter.ChangeAnalitycSignAsync(requestDto.links, requestDto.objCode, requestDto.modeCode, requestDto.comment,
					requestDto.rejectReason, this.m_htmlReportAdapter, cancellationToken);
			}
			catch (Exception ex)
			{
				// The rethrown exception carries only the inner message text inside this formatted
				// string, not the original exception object.
				var message = $"Ошибка ChangeAnalitCode({requestDto.objCode},{requestDto.links},{requestDto.modeCode}) \r\n [{ex.Message}]";
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Проверяет, можно ли удалить шаблон.
		/// </summary>
		/// <param name="templateLink"></param>
		/// <returns> </returns>
		public async Task<IActionResult> CheckDetailsOfTemplate(int templateLink)
		{
			// Rejects zero and negative links with a 400 response before any adapter call.
			if (templateLink == 0 || templateLink < 0)
			{
				var errorInfo = WebErrorHelper.CreateError(new Exception("templateLink must be a positive number"), String.Empty, String.Empty, null, false);
				return BadRequest(errorInfo);
			}

			var result = await m_gzXmlDocumentDataAdapter.CheckDetailsOfTempleAsync(templateLink);

			return Ok(result);
		}

		/// <summary>
		/// Генерация документации в Word
		/// </summary>
		public async Task<object> GenerateDocumentationToWord([FromBody] GZDocumentIdentifierDocumentationRequestDto requestDto, [FromServices] IImagesListProvider imagesListProvider, [FromServices] PrintGenerator generator, [FromServices] DbAccessProvider dbAccessProvider, CancellationToken cancellationToken)
		{
			// Unlike GenerateDocumentation, this endpoint checks model binding first and returns
			// the model-state error without building a generator.
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			var documentGenerator = new DocumentationGenerator(m_settingsAdapter, m_gzXmlDocumentDataAdapter,
				imagesListProvider, m_htmlReportAdapter, m_gzPrimaryFilesAdapter, UserSession, generator);
			// Whatever Generate returns is passed back unwrapped, so the response shape is decided
			// by the generator.
			var result = await documentGenerator.Generate(requestDto.identifier, cancellationToken);

			return result;

		}

		/// <summary>
		/// Привязка XLS-файла с данными по форме "Форма данных о деятельности ТСЖ" x64ENTPFRM1.rpt.js
		/// </summary>
		/// <returns></returns>
		public async Task<object> BindDssvXls([FromBody] GZDocumentBindDSSVXlsRequestDto requestDto, [FromServices] BindDSAdapter bindDsAdapter, CancellationToken cancellationToken)
		{
			if (requestDto.identifier == null) throw new ArgumentNullException(nameof(requestDto.identifier));
			// Extra init parameters, when supplied, are applied to the identifier before its
			// filter data is read below.
			if (requestDto.AddInitParams != null) requestDto.identifier.Initialize(requestDto.AddInitParams);
			var uploadsFolder = PathProvider.GetCommonPhysicalToUploads();
			// Path.Combine drops the uploads folder if uid or filename is rooted, and relative
			// segments survive until normalised, which is why containment is checked after the two
			// field checks.
			var path = Path.Combine(uploadsFolder, requestDto.uid, requestDto.filename);

			// The cast assumes FilterData is a DocumentFilterData; any other type throws
			// InvalidCastException before the code check runs.
			if (((DocumentFilterData)requestDto.identifier.FilterData).DocCode.IsStringEmpty())
			{
				throw new SoftException("Неверный параметр вызова - не определен код документа");
			}

			if (requestDto.identifier.Mode.IsStringEmpty())
			{
				throw new SoftException("Неверный параметр вызова - не определен cMode");
			}

			if (!IsPathInsideFolder(uploadsFolder, path))
			{
				throw new SoftException("Неверный параметр вызова - недопустимый путь к файлу загрузки");
			}

			// Existence is checked only after containment, so the file system is never probed for
			// paths outside the uploads folder.
			if (!System.IO.File.Exists(path))
			{
				throw new SoftException("Отсутствует файл загрузки");
			}


			// These null-coalescing assignments create empty containers so the Add calls below
			// always have a target.
			requestDto.identifier.TempTableNames ??= new Dictionary<string, string>();
			requestDto.identifier.FilterData.TableSchema ??= new DbClient.DataSchema.TableSchemaCollection();
			requestDto.identifier.FilterData.DocumentData ??= new DataSet();

			// Создаем таблицу в наборе документов, необходимую при выполнении действия (макроса)-обработки ДА
			await using var stream = new FileStream(path, FileMode.Open);

			// The stream stays open until the method ends because of the await-using declaration,
			// covering parsing and the adapter call.
			var xlsTable = XlsxTableGenerator.ToTable(stream);

			// Добавляем имя таблицы в список "временных таблиц"
			requestDto.identifier.TempTableNames.Add("#XlsData", "*");
			// The parsed sheet becomes the last table of DocumentData, registered as the temporary
			// table "#XlsData" for the macro processing.
			requestDto.identifier.FilterData.DocumentData.Tables.Add(xlsTable);

			if (!string.IsNullOrEmpty(requestDto.identifier.TableAliases)) requestDto.identifier.TableAliases += ",";
			// After the add, Count equals the new table's 1-based position; for example, aliases
			// "1,2" with two existing tables become "1,2,3", and empty aliases become "3".
			requestDto.identifier.TableAliases += requestDto.identifier.FilterData.DocumentData.Tables.Count.ToString();
			var result =await bindDsAdapter.LoadOutcomeAsync(requestDto.identifier, cancellationToken);

			return result;
		}

		/// <summary>
		/// Возвращает список дат
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<object> GetNewDate([FromBody] GZDocumentGetNewDateRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			// Flag 3 returns 0 immediately without calling the adapter.
			if (requestDto.flag == 3) return Json(0);

			var res =
				await m_gzXmlDocumentDataAdapter.GetNewDateForOrderAsync(requestDto.date, requestDto.day, requestDto.flag,
					requestDto.flag2,
					requestDto.objectParameters, cancellationToken);
			if (res == null)
				throw new Exception("Сервер не вернул данные [GetNewDate]");
			return res;
		}

		/// <summary>
		/// Возвращает разницу дат
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<object> GetBetweenDays([FromBody] GZDocumentGetBetweenDaysRequestDto requestDto,
            CancellationToken cancellationToken)
		{
			// Uses the same adapter method as GetNewDate but passes null as the second flag and
			// has no flag-3 short-circuit.
			var res =
				await m_gzXmlDocumentDataAdapter.GetNewDateForOrderAsync(requestDto.date, requestDto.day, requestDto.flag,
					null,
					requestDto.objectParameters, cancellationToken);
			if (res == null)
				throw new Exception("Сервер не вернул данные [GetBetweenDays]");
			return res;
		}

		/// <summary>
		/// Возвращает разницу дат без выходных
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<object> GetDaysWithoutWknd([FromBody] GZDocumentGetDaysWithoutWKNDRequestDto requestDto,
            CancellationToken cancellationToken = default)
		{
			// Counts working days between date1 and date2 through the adapter; a null reply is
			// treated as a server failure.
			var res = await m_gzXmlDocumentDataAdapter.GetWorkDaysBetweenAsync(requestDto.date1, requestDto.date2,
					requestDto.flag,
					requestDto.objectParameters, cancellationToken);

			if (res == null)
				throw new Exception("Сервер не вернул данные [GetBetweenDays]");
			return res;
		}


		/// <summary>
		/// Зашифровывает строку
		/// </summary>
		/// <param name="requestDto"></param>
		/// <returns></returns>
		[Obsolete("Obsolete")]
		public string Encrypt([FromBody] GZDocumentEncryptParamsRequestDto requestDto)
		{
			// The client supplies both the data and the password; nothing is checked or stored
			// here.
			return CryptoManager.Encrypt(requestDto.data, requestDto.password);
		}

		/// <summary>
		/// Расшифровывает строку
		/// </summary>
		/// <param name="requestDto"></param>
		/// <returns></returns>
		[Obsolete("Obsolete")]
		public string Decrypt([FromBody] GZDocumentEncryptParamsRequestDto requestDto)
		{
			return CryptoManager.Decrypt(requestDto.data, requestDto.password);
		}
		#endregion

		/// <summary>
		/// Проверяет, что путь находится внутри указанной папки
		/// </summary>
		private static bool IsPathInsideFolder(string folder, string path)
		{
			// An empty or null folder resolves to the process's current directory.
			var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
			// Adding exactly one trailing separator stops a sibling such as "/data/uploads2/x"
			// from matching the base "/data/uploads".
			basePath = Path.TrimEndingDirectorySeparator(basePath) + Path.DirectorySeparatorChar;
			// Normalising resolves "..", so "/data/uploads/../secret/x" becomes "/data/secret/x"
			// and fails the prefix test.
			var fullPath = Path.GetFullPath(path);
			// Ordinal comparison is case-sensitive, so a path that differs from the base only in
			// letter case is rejected.
			return fullPath.StartsWith(basePath, StringComparison.Ordinal);
		}
	}
}
