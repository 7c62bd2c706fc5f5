/*
 * Attaches file records to a document and serves uploaded files back to the user. Check and Save
 * build a DocumentSaveIdentifier through GetIdentifierAsync and pass it to ImagesListSaveAdapter,
 * Check to ControlDocumentAsync and Save to SaveDocumentAsync. GetIdentifierAsync first loads an
 * edit outcome for MAIN_OBJECT_CODE through DocumentEditAdapter. It then writes the file fields
 * into the first row of that outcome's first table, adding a row if the table is empty.
 * SaveRecords runs Save once per record and joins the HTML bodies, and GetFile streams a file from
 * the user's uploads directory with If-Modified-Since support.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Models;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
	public abstract class ImagesListController<TDerivedController, TOutcomeAdapter> :
		BaseController<ImagesListController<TDerivedController, TOutcomeAdapter>, TOutcomeAdapter>
		where TDerivedController : ImagesListController<TDerivedController, TOutcomeAdapter>
		where TOutcomeAdapter : class, IAdapter
	{
		protected ImagesListController(
			TOutcomeAdapter outcomeAdapter,
			ImagesListSaveAdapter imagesListSaveAdapter,
			DocumentEditAdapter documentEditAdapter,
			SettingsAdapter settingsAdapter,
			ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor) : base(outcomeAdapter, loggerFactory, userSessionAccessor)
		{
			this.SettingsAdapter = settingsAdapter;

			m_imagesListSaveAdapter = imagesListSaveAdapter;
			this.DocumentEditAdapter = documentEditAdapter;
		}

		/// <summary>
		/// Builds the identifier exactly as Save does, from the request's file description, but
		/// sends it to ControlDocumentAsync instead of SaveDocumentAsync.
		/// </summary>
		public async Task<object> Check([FromBody] ImageListSaveRequestDto requestDto, CancellationToken cancellationToken = default)
		{
			var documentSaveIdentifier = await this.GetIdentifierAsync(
				requestDto.objCode,
				requestDto.docLink,
				requestDto.fileDesc,
				requestDto.objectParameters,
				cancellationToken);

			var controlArgs = this.CreateCommandArguments();

			return await DomainProxy.ExecuteAsync(() => m_imagesListSaveAdapter.ControlDocumentAsync(
					controlArgs,
					documentSaveIdentifier,
					cancellationToken),
				cancellationToken);
		}

		/// <summary>
		/// Returns 422 when model binding fails; otherwise link is fixed to "-1" and orders to 0,
		/// while size passes through unchanged.
		/// </summary>
		public async Task<ActionResult<HtmlResult>> SaveFileAsDoc([FromBody] ImageListSaveRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!this.ModelState.IsValid)
			{
				return this.UnprocessableEntity(this.ModelState);
			}

			var fileDesc = requestDto.fileDesc;

			return await this.Save(requestDto.objCode,
				requestDto.docLink, "-1", fileDesc.path, fileDesc.filename, fileDesc.note, 0, fileDesc.size,
				requestDto.objectParameters, cancellationToken);
		}

		public async Task<ActionResult<HtmlResult>> SaveRecords([FromBody] SaveDataListDictRequestDto requestDto)
		{
			HtmlResult result = null;
			var sb = new StringBuilder();

			foreach (var record in requestDto.data)
			{
				// Values are unboxed directly, so doc_link and orders must hold a boxed long, size
				// a boxed long or null, and note a string or null, or an InvalidCastException is
				// thrown; a null obj_code, link, path or filename throws on ToString.
				var recordSaveResult = await this.Save(record["obj_code"].ToString(), (long)record["doc_link"], record["link"].ToString(),
					record["path"].ToString(),
					record["filename"].ToString(), (string)record["note"], (long)record["orders"], (long?)record["size"], requestDto.objectParameters);

				// The first record's result object is kept and its HtmlBody is replaced with every
				// record's body, each followed by a line break; records "a" and "b" give "a",
				// newline, "b", newline.
				result ??= recordSaveResult;
				sb.AppendLine(recordSaveResult.HtmlBody);
			}

			// With no records an empty HtmlResult is returned with an empty body.
			result ??= new HtmlResult();
			result.HtmlBody = sb.ToString();

			return result;
		}

		protected async Task<HtmlResult> Save(
			string objCode, long docLink,
			string link, string path, string fileName, string note, long orders, long? size, SerializableStringDictionary objectParameters = null, CancellationToken cancellationToken = default)
		{
			var filesDesc = new FilesDescription{ filename = fileName, link = link, note = note, orders = orders, path = path, size = size };

			var identifier = await this.GetIdentifierAsync(objCode,
				docLink,
				filesDesc,
				objectParameters,
				cancellationToken);

			var args = this.CreateCommandArguments();

			return await DomainProxy.ExecuteAsync(() => m_imagesListSaveAdapter.SaveDocumentAsync(
					args,
					identifier,
					cancellationToken),
				cancellationToken);
		}

		private async Task<DocumentSaveIdentifier> GetIdentifierAsync(string objCode, long docLink, FilesDescription filesDesc,
			SerializableStringDictionary objectParameters, CancellationToken cancellationToken)
		{
			// The edit outcome always uses MAIN_OBJECT_CODE; objCode only reaches the identifier
			// as FilterData.DocCode.
			var editOutcome = await this.GetEditOutcomeAsync(MAIN_OBJECT_CODE, objectParameters, cancellationToken);
			// NewRow does not put the row in the table, which is why the row count is checked
			// again below and the row is added only then.
			var dataRow = editOutcome.Data.Tables[0].Rows.Count > 0 ? editOutcome.Data.Tables[0].Rows[0] : editOutcome.Data.Tables[0].NewRow();

			dataRow["link"] = filesDesc.link;
			dataRow["link_up"] = docLink;
			dataRow["path"] = filesDesc.path;
			dataRow["filename"] = filesDesc.filename;
			// A null size leaves the column at whatever the loaded or new row already holds.
			if (filesDesc.size.HasValue)
			{
				dataRow["size"] = filesDesc.size;
			}
			dataRow["note"] = filesDesc.note;
			dataRow["orders"] = filesDesc.orders;

			if (editOutcome.Data.Tables[0].Rows.Count == 0)
			{
				editOutcome.Data.Tables[0].Rows.Add(dataRow);
			}

			// Rid gets a fresh Guid on every call, so Check and Save on the same request never
			// share one.
			var identifier = new DocumentSaveIdentifier(MAIN_OBJECT_CODE, filesDesc.link)
			{
				FilterData =
				{
					DocCode = objCode,
					Rid = Guid.NewGuid()
				},
				DocumentEditOutcome = editOutcome,
				UseAllScripts = true
			};

			return identifier;
		}

		private async Task<DocumentEditOutcome> GetEditOutcomeAsync(string documentCode, SerializableStringDictionary objectParameters, CancellationToken cancellationToken)
		{
			var identifier = new DocumentEditIdentifier(documentCode, "-1")
			{
				FilterData =
				{
					ObjectParameters = objectParameters
				}
			};

			var arguments = this.CreateCommandArguments();

			return await DomainProxy.ExecuteAsync(() => this.DocumentEditAdapter.LoadOutcomeAsync(arguments, identifier, cancellationToken),
				cancellationToken);
		}

		[HttpPost]
		public IActionResult GetFile([FromBody] FileNameModelRequestDto requestDto)
		{
			var fileName = requestDto.fileName;
			if (fileName == null)
			{
				return this.Json(new { Success = false, Exception = "Filename is null or empty" });
			}

			// The name is cleaned before it is combined with the uploads directory.
			fileName = UtilsFile.ReplaceInvalidCharacters(fileName);

			var uploadsDirectory = PathProvider.GetUserPhysicalUploads(UserSession);
			var path = Path.Combine(uploadsDirectory, fileName);

			// Without the header the file is always sent.
			if (string.IsNullOrEmpty(Request.Headers["If-Modified-Since"]))
			{
				return new FileActionResult(path, fileName, "application/octet-stream", this.Logger);
			}

			var provider = CultureInfo.InvariantCulture;
			// The header must be in RFC 1123 form or ParseExact throws FormatException. It is
			// converted to local time so it can be compared with GetLastWriteTime, which returns
			// local time.
			var headerDate = DateTime.ParseExact(Request.Headers["If-Modified-Since"], "r", provider).ToLocalTime();

			// The difference is truncated toward zero, so anything strictly within one second
			// counts as unchanged; a file written 0.4 s after the header time gives 0 and a 304
			// response.
			if ((int)(System.IO.File.GetLastWriteTime(path) - headerDate).TotalSeconds == 0)
			{
				return StatusCode(304);
			}

			return new FileActionResult(path, fileName, "application/octet-stream", this.Logger);
		}

		public async Task<ActionResult<SaveResult>> SaveSignOnUploadSettingValue(Boolean value)
		{
			// The flag is stored as the string "1" or "0" under the named setting.
			var valueString = value ? "1" : "0";
			await UsersSettings.SetValueAsync(UserSession, SettingsAdapter, "NASTR_PRIM_SIGN_AND_SAVE", "BIT_VALUE", valueString);
			return new SaveResult();
		}

		protected async Task CustomProgress(object arg1)
		{
			// Forwards arg1 to this request's client over SignalR, tagged with RequestId.
			await SignalRHub.ClientProxy(ClientId, "CustomProgress", arg1, RequestId);
		}

		protected const String MAIN_OBJECT_CODE = "DOCUMENT_MODE_PRIMARY_IMAGE";

		protected readonly SettingsAdapter SettingsAdapter;
		protected readonly DocumentEditAdapter DocumentEditAdapter;

		private readonly ImagesListSaveAdapter m_imagesListSaveAdapter;
	}
}
