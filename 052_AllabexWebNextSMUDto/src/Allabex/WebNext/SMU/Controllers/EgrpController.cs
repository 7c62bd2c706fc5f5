/*
 * Handles the registry request cycle for lists of record links. GetNewRowsLinks and
 * GetLinksDoneRequest filter links through the tasks adapter. GetInformFiles writes one request
 * XML per link into the PathModel file folder, and SendInformFiles turns those files into service
 * requests and stores the returned request numbers. GetRosreestrStatusRequest polls the service
 * for each request's state, while DataIn and GetRosreestrRequestData decode and unpack the stored
 * base64 answer. Sender settings are read from SettingsModel on each call, all database and
 * service work goes through TasksModuleAdapter with a new CommandArguments per call, and unpacked
 * directories are removed in finally blocks.
 */
#region File imports

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Data;
using System.Xml;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.SMU.Dto.Dialog;
using Allabex.WebNext.SMU.Dto.Egrp;
using Allabex.WebNext.SMU.Models;
using Allabex.SMU.DomainModels.Utils;
using Allabex.SMU.DomainObjects.Adapters;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Data.Eod;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using System.IO;
using System.Linq;
using Allabex.WebNext.SMU;

#endregion

namespace Allabex.WebNext.SMU.Controllers
{
	/// <summary>
	/// Контроллер, который отвечает за обработку запросов к Единому государственному реестру прав на недвижимое имущество и сделок с ней (ЕГРП).
	/// </summary>
	[Route("SMU/[controller]/[action]")]
	public class EgrpController : BaseController<EgrpController>
	{
		#region Fields

		/// <summary>
		/// Supplies the settings that GetRosreestrStatusRequest and SendInformFiles read before
		/// their loops: sender code and name, service address and certificate serial.
		/// </summary>
		private readonly SettingsModel m_settingsModel;
		/// <summary>
		/// Used for every database read and write and for sending requests to the registry service.
		/// </summary>
		private readonly TasksModuleAdapter m_tasksModuleAdapter;
		/// <summary>
		/// Turns bare names into full paths: GetFilePath for request and answer files, GetPath for
		/// unpacked directories.
		/// </summary>
		private readonly PathModel m_pathModel;
		/// <summary>
		/// Unpacks decoded answer bytes into a new directory and returns only that directory's
		/// name, which GetPath then resolves.
		/// </summary>
		private readonly XmlPackModel m_xmlPackModel;

		#endregion

		#region Constructors

		/// <summary>
		/// Конструктор для аннотации данных DI-контейнера.
		/// </summary>
		/// <param name="loggerFactory">Фабрика для создания записей журнала.</param>
		/// <param name="userSessionAccessor">Интерфейс для получения текущего состояния сеанса через веб-запрос.</param>
		/// <param name="settingsModel">Модель для получения настроек.</param>
		/// <param name="tasksModuleAdapter">Адаптер модуля "Задачи".</param>
		/// <param name="pathModel">Модель для работы с путями.</param>
		/// <param name="xmlPackModel">Модель распаковки xml-файлов из ответа сервиса wsWebApiBinary.</param>
		public EgrpController (ILoggerFactory loggerFactory,
		                       IUserSessionAccessor userSessionAccessor,
		                       SettingsModel settingsModel,
		                       TasksModuleAdapter tasksModuleAdapter,
		                       PathModel pathModel,
		                       XmlPackModel xmlPackModel):base(loggerFactory, userSessionAccessor)
		{
			// All four dependencies come from the DI container. This class declares no other
			// fields, so each action works only from its request body and these services.
			m_settingsModel = settingsModel;
			m_tasksModuleAdapter = tasksModuleAdapter;
			m_pathModel = pathModel;
			m_xmlPackModel = xmlPackModel;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Метод получения списка ссылок с выполненными запросами.
		/// </summary>
		/// <param name="options">Dto, экземпляр класса
		/// <see cref="LinksDoneRequestDto"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<List<int>> GetLinksDoneRequest ([FromBody] LinksDoneRequestDto options, CancellationToken cancellationToken = default)
		{
			// The link list travels inside the command arguments rather than as a separate
			// parameter, and the adapter's list of ids is returned unchanged.
			CommandArguments arguments = CreateCommandArguments(options.links);
			ObjectResult<List<int>> outcome =  await m_tasksModuleAdapter.GetLinksDoneRequestsAsync(arguments, cancellationToken);
			return outcome.Result;
		}

		/// <summary>
		/// Метод обработки ответа на запрос получения выписки на ОН.
		/// </summary>
		/// <param name="options">Dto, экземпляр класса
		/// <see cref="DataInDto"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<HtmlResult> DataIn([FromBody] DataInDto options, CancellationToken cancellationToken = default)
		{
			// The same encoding object is passed to PackXML and to WriteToMsuEodImagesAsync.
			Encoding encoding = Encoding.GetEncoding("windows-1251");
			StringBuilder log = new StringBuilder();

			// Links are handled one at a time. An exception on any link ends the call, and the
			// text gathered so far is dropped because the HtmlResult is built only after the loop.
			foreach (var link in options.links)
			{
				cancellationToken.ThrowIfCancellationRequested();

				DataSetResult outcome = await m_tasksModuleAdapter.GetRosreestrRequestAnswerAsync(CreateCommandArguments(), link, cancellationToken);
				// The answer is read as base64 text from column value of the first row of the
				// first table. A missing table or row throws here, and a null value becomes an
				// empty string, which decodes to an empty array.
				byte[] responseData = Convert.FromBase64String(outcome.Result.Tables[0].Rows[0]["value"].ToString() ?? string.Empty);

				// Распаковка полученных файлов из ответа
				string dirName = await m_xmlPackModel.UnPackXmlFilesAsync(responseData, cancellationToken);
				// UnPackXmlFilesAsync returns a directory name, not a path, so the name is
				// resolved through PathModel before the files are listed.
				DirectoryInfo dir = new DirectoryInfo(m_pathModel.GetPath(dirName));

				// A new id for each link ties the image stored below to the EGRPRequestInAsync
				// call for the same link.
				Guid id = Guid.NewGuid();
				try
				{
					FileInfo[] files = dir.GetFiles("*.xml");
					// When the answer holds no XML, the link is skipped: nothing is stored, the
					// load is not run and the status stays as it was. The finally block still
					// removes the directory.
					if (files.Length == 0)
						continue;

					// Only the first XML file is stored; any other files go away with the
					// directory.
					var xmlFile = files[0];
					var dirname = xmlFile.DirectoryName;
					if (dirname == null) continue;

					var bytes = CompressUtils.PackXML(Path.Combine(dirname, xmlFile.Name), encoding);
					List<SmuEodImagesItem<string, byte[]>> items = new List<SmuEodImagesItem<string, byte[]>>{new SmuEodImagesItem<string, byte[]>(xmlFile.Name, bytes)};

					await m_tasksModuleAdapter.WriteToMsuEodImagesAsync(CreateCommandArguments(), "MSU_EXTRACT_SUBJECT", items.ToArray(), id, encoding, cancellationToken);
				}
				finally
				{
					// Deletes the unpacked directory recursively on every exit from the try,
					// including continue and exceptions.
					dir.Delete(true);
				}

				// Loads the image stored under id. Its first table carries either a msg column
				// with ready text, or counts of objects in the extract and of objects accepted.
				outcome = await m_tasksModuleAdapter.EGRPRequestInAsync(CreateCommandArguments(), link, id, cancellationToken);
				DataTable table = outcome.Result.Tables[0];
				string message;
				if (table.Columns.Contains("msg"))
				{
					message = table.Rows[0]["msg"].ToString() ?? string.Empty;
				}
				else
				{
					// Each count column is cast straight to int, so it must hold a non-null Int32
					// or the cast throws.
					var cntLand = (int)table.Rows[0]["land_cnt"];
					var cntBuild = (int)table.Rows[0]["build_cnt"];
					var cntFlat = (int)table.Rows[0]["flat_cnt"];

					var inLand = (int)table.Rows[0]["land_in"];
					var inBuild = (int)table.Rows[0]["build_in"];
					var inFlat = (int)table.Rows[0]["flat_in"];
					var inFl = (int)table.Rows[0]["fl_in"];
					var inUl = (int)table.Rows[0]["ul_in"];

					// For example, land_cnt 3, build_cnt 1 and flat_cnt 0 give "Земельных
					// участков: 3 зданий: 1 помещений: 0", then an HTML break and the accepted
					// counts.
					message = "Всего данных в выписке: " +
						$"Земельных участков: {cntLand} " +
						$"зданий: {cntBuild} " +
						$"помещений: {cntFlat}</br>" +
						"Принято: " +
						$"физических лиц: {inFl} " +
						$"юридических лиц: {inUl} " +
						$"земельных участков: {inLand} " +
						$"зданий: {inBuild} " +
						$"помещений: {inFlat}";
				}

				// The status "Загружена" is saved whichever message branch ran.
				await m_tasksModuleAdapter.SaveEgprStatusAsync(CreateCommandArguments(), link, "Загружена", cancellationToken);
				log.Append(message);
			}
			return new HtmlResult(log.ToString());
		}
		
		/// <summary>
		/// Отсылок запроса статуса заявки для ответа Росреестра.
		/// </summary>
		/// <param name="options">DTO с параметрами для метода
		/// <see cref="GetRosreestrStatusRequest"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<HtmlResult> GetRosreestrStatusRequest([FromBody]RosreestrStatusRequestDto options, CancellationToken cancellationToken = default)
		{
			string key;

			// Settings are read once before the loop and shared by every link.
			string senderCode = await m_settingsModel.GetValueAsync("NASTR_SMEV", "NASTR_SENDER_CODE", cancellationToken);
			string senderName = await m_settingsModel.GetValueAsync("NASTR_SMEV", "NASTR_SENDER_NAME", cancellationToken);
			// The service address is stored under a section key that AdapterAdapter derives from
			// the MSU_EXTRACT_SUBJECT code, the same code DataIn uses when storing images.
			key = AdapterAdapter.GetObjServiceAdr("MSU_EXTRACT_SUBJECT");
			string serviceAddress = await m_settingsModel.GetValueAsync(key, "NASTR_SERVICE_ADR", cancellationToken);
			string signSN = await m_settingsModel.GetValueAsync("NASTR_SMEV", "NASTR_IS_CERTIFICATE", cancellationToken);

			List<string> log = new List<string>();
			foreach (int link in options.links)
			{
				cancellationToken.ThrowIfCancellationRequested();

				// Request number, stage and id come from the first row of the first table, and the
				// stage text decides whether the service is called at all.
				var edit = await m_tasksModuleAdapter.GetRequestInfoAsync(CreateCommandArguments(), link, cancellationToken);
				var row = edit.Result.Tables[0];
				var requestNumber = row.Rows[0]["requestNumber"].ToString();
				var state = row.Rows[0]["stage"].ToString();
				var id = row.Rows[0]["id"].ToString();

				// Requests already fulfilled ("Исполнена") or only saved and not yet sent
				// ("Сохранена") get a log line with no service call. Every other stage goes to the
				// service.
				if (string.Equals(state, "Исполнена"))
				{
					log.Add("Документ №" + requestNumber!.ToHtml() + " уже получен.");
				}
				else if (string.Equals(state, "Сохранена"))
				{
					log.Add("Документ на: " + id!.ToHtml() + " ещё не отправлен.");
				}
				else
				{
					// The status request is built from the sender settings and the stored request
					// number, then sent as raw XML text along with the certificate serial setting.
					XmlDocument request = EgrpModel.FormStatusRequest(senderCode, senderName, requestNumber!);
					var result = await m_tasksModuleAdapter.GetEgrpStatusAsync(CreateCommandArguments(), serviceAddress, request.InnerXml, signSN, cancellationToken);
					var response = EgrpModel.ParseStatusResponse(result.Result);

					// An error text is logged but does not stop processing: binary data and the
					// status code from the same response are still handled.
					if(!string.IsNullOrEmpty(response.Error))
					{
						log.Add(response.Error!.ToHtml());
					}

					// The answer document is saved only when the response carries both binary data
					// and the request text.
					if (!string.IsNullOrEmpty(response.BinaryData) && !string.IsNullOrEmpty(response.Request))
					{
						await m_tasksModuleAdapter.SaveRosreestrResponseDocAsync(CreateCommandArguments(), response.BinaryData, requestNumber!, response.Request, cancellationToken);
					}

					// The listed codes map to fixed outcomes, and continue moves on to the next
					// link. Any other code logs the service's own status description.
					switch (response.StatusCode)
					{
						// These codes set the link's status to "Ошибка при проверке" and report
						// the document as not received, quoting the service's status description.
						case "0010":
						case "0040":
						case "0041":
						case "0043":
							await m_tasksModuleAdapter.SaveEgprStatusAsync(CreateCommandArguments(), link, "Ошибка при проверке", cancellationToken);
							log.Add($"Документ №{requestNumber!.ToHtml()} не получен." +
							        $" Текущий статус заявки: {response.StatusDescription}.");
							continue;
						// These codes only add a success line. No status is saved here; any answer
						// document was already saved in the block above.
						case "004":
						case "01006":
						case "01007":
						case "01008":
						case "01012":
							log.Add("Документ №" + requestNumber!.ToHtml() + " успешно получен.");
							continue;
						default:
							log.Add(response.StatusDescription);
							break;
					}
				}
			}
			// Each link adds zero or more lines, joined with HTML breaks. An empty link list gives
			// an empty string.
			return new HtmlResult(string.Join("</br>", log));
		}

		/// <summary>
		/// Метод получения списка новых ссылок.
		/// </summary>
		/// <param name="options">DTO с параметрами для метода
		/// <see cref="GetNewRowsLinks"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<List<int>> GetNewRowsLinks([FromBody]NewRowsLinksDto options, CancellationToken cancellationToken = default)
		{
			// As in GetLinksDoneRequest, the links go inside the command arguments and the
			// adapter's id list is returned as is.
			CommandArguments arguments = CreateCommandArguments(options.links);
			ObjectResult<List<int>> outcome = await m_tasksModuleAdapter.GetNewRowsAsync(arguments, cancellationToken);
			return outcome.Result;
		}

		/// <summary>
		/// Метод формирования файлов запросов.
		/// </summary>
		/// <param name="options">Dto, экземпляр класса
		/// <see cref="GetInformFilesDto"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<List<string>> GetInformFiles ([FromBody]GetInformFilesDto options, CancellationToken cancellationToken = default)
		{
			List<string> files = new List<string>();
			foreach (var link in options.links)
			{
				cancellationToken.ThrowIfCancellationRequested();

				// Row 0 of table 0 holds the request data and row 0 of table 1 the current user;
				// both are passed to FormInformFile.
				var editResult = await m_tasksModuleAdapter.GetEditDataAsync(CreateCommandArguments(), link, cancellationToken);
				var action = editResult.Result.Tables[0].Rows[0];
				var curuser = editResult.Result.Tables[1].Rows[0];

				// A new Guid for each link is passed to FormInformFile and also names the file, so
				// names do not collide across links or calls.
				var fileId = Guid.NewGuid();

				cancellationToken.ThrowIfCancellationRequested();
				XmlDocument doc = EgrpModel.FormInformFile(fileId, action, curuser);
				// The name is "req_" plus the Guid plus ".xml". Only this bare name is returned,
				// and SendInformFiles later resolves pack names through the same GetFilePath.
				string fileName = $"req_{fileId}.xml";
				string fullFileName = m_pathModel.GetFilePath(fileName);

				cancellationToken.ThrowIfCancellationRequested();
				doc.Save(fullFileName);
				files.Add(fileName);
			}
			return files;
		}
		
		/// <summary>
		/// Метод отсылки запросов в ЕГРП.
		/// </summary>
		/// <param name="options">Dto, экземпляр класса
		/// <see cref="SendInformFilesDto"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<HtmlResult> SendInformFiles ([FromBody] SendInformFilesDto options, CancellationToken cancellationToken = default)
		{
			// links and packNames are paired by index, so their counts must match. A mismatch
			// rejects the whole call before any setting is read.
			if (options.links.Count != options.packNames.Count)
				throw new Exception("Обнаружено несоответствие сформированных данных.");

			string senderCode;
			string senderName;
			string key;
			string serviceAddress;
			string signSN;

			senderCode = await m_settingsModel.GetValueAsync("NASTR_SMEV", "NASTR_SENDER_CODE", cancellationToken);
			senderName = await m_settingsModel.GetValueAsync("NASTR_SMEV", "NASTR_SENDER_NAME", cancellationToken);
			key = AdapterAdapter.GetObjServiceAdr("MSU_EXTRACT_SUBJECT");
			serviceAddress = await m_settingsModel.GetValueAsync(key, "NASTR_SERVICE_ADR", cancellationToken);
			signSN = await m_settingsModel.GetValueAsync("NASTR_SMEV", "NASTR_IS_CERTIFICATE", cancellationToken);

			List<string> log = new List<string>();
			for (var i = 0; i < options.links.Count; i++)
			{
				cancellationToken.ThrowIfCancellationRequested();

				var link = options.links[i];
				var packName = options.packNames[i];
				// A pack name must be a bare file name. An empty name, ".", "..", or a name with a
				// directory part throws FileNotFoundException, as does a name with no file behind
				// it.
				if (string.IsNullOrEmpty(packName) || packName != Path.GetFileName(packName) || packName == "." || packName == "..")
					throw new FileNotFoundException();
				var packPath = m_pathModel.GetFilePath(packName);
				if (!System.IO.File.Exists(packPath))
					throw new FileNotFoundException();

				var editDataResult = await m_tasksModuleAdapter.GetEditDataAsync(CreateCommandArguments(), link, cancellationToken);
				var curuser = editDataResult.Result.Tables[1].Rows[0];

				// The request is built from the pack file on disk, the sender settings and the
				// current user row.
				XmlDocument request = await EgrpModel.FormRequestFileAsync(senderCode, senderName, packPath, curuser, cancellationToken);

				var result = await m_tasksModuleAdapter.SendEgrpRequestAsync(CreateCommandArguments(), serviceAddress, request.InnerXml, signSN, cancellationToken);
				// The pack file is deleted right after sending and before the response is parsed,
				// so it is gone even when the response reports an error. If sending throws, the
				// file stays.
				System.IO.File.Delete(packPath);

				var response = EgrpModel.ParseRequestResponse(result.Result);
				// On a response error only a log line is added. Otherwise the request number and
				// id are stored against the whole edit data set, and then the success line is
				// added.
				if (!string.IsNullOrEmpty(response.Error))
				{
					log.Add("Ошибка при отправке заявки: " + response.Error!.ToHtml() + ".");
				}
				else
				{
					await m_tasksModuleAdapter.SaveRosreestrRequestIDAsync(CreateCommandArguments(), editDataResult.Result, response.RequestNumber!, response.RequestId, cancellationToken);
					log.Add("Заявка №" + response.RequestNumber!.ToHtml() + " отправлена успешно.");
				}
			}
			return new HtmlResult(string.Join("</br>", log));
		}
		
		/// <summary>
		/// Метод получения данных об ответе Росреестра.
		/// </summary>
		/// <param name="options">Dto, экземпляр класса
		/// <see cref="GetRosreestrRequestDataDto"/></param>
		/// <param name="cancellationToken">Токен для отмены операции.</param>
		public async Task<RosreestrRequestDataDto> GetRosreestrRequestData ([FromBody]GetRosreestrRequestDataDto options, CancellationToken cancellationToken = default)
		{
			// Unlike DataIn, this checks that a table and a row exist, and returns an alert
			// instead of throwing.
			DataSetResult result = await m_tasksModuleAdapter.GetRosreestrRequestAnswerAsync(CreateCommandArguments(), options.link, cancellationToken);
			DataTable? table = result.Result.Tables.Count > 0 ? result.Result.Tables[0] : null;

			if (table?.Rows.Count > 0)
			{
				// Decodes the answer as DataIn does: base64 text in column value of the first row.
				byte[] responseData = Convert.FromBase64String(table.Rows[0]["value"].ToString() ?? string.Empty);
				var dirname = await m_xmlPackModel.UnPackXmlFilesAsync(responseData, cancellationToken);
				var path = m_pathModel.GetPath(dirname);
				string fileName, xmlPath, htmlPath;
				try
				{
					// Only the first XML file found is used.
					string? xml = Directory.GetFiles(path, "*.xml").FirstOrDefault();
					if (xml == null)
					{
						return new RosreestrRequestDataDto
						{
							alert = new AlertDto
							{
								message = "Отутствует файл в формате XML в ответе по заявке.",
								icon = ChooseIcons.Information
							}
						};
					}
					fileName = Path.GetFileName(xml);
					xmlPath = m_pathModel.GetFilePath(fileName);
					// The XML is copied out under its own name into the file folder before the
					// unpacked directory is removed, overwriting any file with that name.
					System.IO.File.Copy(xml, xmlPath, true);
				}
				finally
				{
					// Also runs on the early return above, so the unpacked directory is removed in
					// that case too.
					Directory.Delete(path, true);
				}

				// The HTML file sits next to the copied XML with the same base name; for example,
				// answer.xml gives answer.html.
				htmlPath = Path.ChangeExtension(xmlPath, ".html");

				// Transforms the copied XML into the HTML file, passing the controller's
				// DataSource.
				XslTransformerHelper.ApplyXslt(DataSource, xmlPath, htmlPath, cancellationToken);
				var htmlName = Path.GetFileName(htmlPath);
				// Returns only bare names, XML first and HTML second, to be found later in the
				// file folder.
				return new RosreestrRequestDataDto
				{
					fileNames = new List<string> {fileName, htmlName}
				};
			}

			// When there is no answer table or no row, the result is an error alert and fileNames
			// stays an empty list.
			return new RosreestrRequestDataDto
			{
				alert = new AlertDto
				{
					message = "Отсутствует ответ по заявке.",
					icon = ChooseIcons.Error
				}
			};
		}
		
		#endregion
	}
}
