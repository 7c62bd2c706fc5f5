/*
 * Handles desktop group requests: loading a desktop image as a data URI, saving desktop edits,
 * importing archives and fetching one desktop for display. SaveChanges rewrites the client's
 * string arrays in place before passing them to SaveDesktopAsync. Those values arrive as quoted
 * literals such as "'UNGROUP_CODE'", and rewritten values keep the apostrophes or become the bare
 * text null. Import and GetDesktop pass the providers and archiver on to DesktopUtils.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Archiver;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.Exceptions;
using Allabex.Core.Extensions;
using Allabex.Core.IO;
using Allabex.Core.Serialization.Json;
using Allabex.WebNext.Core.Dto;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers.Desktop
{
	/// <summary>
	///     Класс доступа к объекту "Workstation"
	/// </summary>
	public class DesktopGroupController : BaseController
	{
		private readonly ModelProvider<DesktopGroupModel> m_deskModelProvider;
		/// <summary>
		/// Same provider type as m_deskModelProvider; GetDesktop passes both, and Import uses only
		/// this one.
		/// </summary>
		private readonly ModelProvider<DesktopGroupModel> m_desktopGroupModelProvider;
		private readonly ZipBuiltinArchiver m_archiver;

		public DesktopGroupController(
			ModelProvider<DesktopGroupModel> modelProvider,
			ModelProvider<DesktopGroupModel> desktopGroupModelProvider,
			ZipBuiltinArchiver archiver,
			ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor)
			: base(loggerFactory, userSessionAccessor)
		{
			m_deskModelProvider = modelProvider;
			m_desktopGroupModelProvider = desktopGroupModelProvider;
			m_archiver = archiver;
		}

		public async Task<ActionResult<string>> LoadImage([FromBody] DesktopRequestDto requestParams, CancellationToken cancellationToken = default)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// В коде ссылка была строкой, при этом бд ожидает целочисленное значение
			if (!int.TryParse(requestParams.link, out var ilink))
			{
				// TryParse already yields 0 on failure; "abc" becomes 0 and "15" becomes 15, and 0
				// is still passed to LoadImageBytes.
				ilink = 0;
			}

			var model = m_deskModelProvider.ResolveModel(UserSession.DataSource, cancellationToken: cancellationToken);
			var resultImage = await DesktopUtils.LoadImageBytes(model, ilink, cancellationToken);

			if (resultImage == null)
			{
				return string.Empty;
			}

			// The prefix is always PNG, whatever format the stored bytes have.
			return $"data:image/png;base64,{Convert.ToBase64String(resultImage)}";
		}

		public async Task<object> SaveChanges([FromBody] DesktopGroupSaveChangesRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			var changes = requestDto.changes;
			if (changes is null)
			{
				// A request without changes saves nothing and returns an empty result.
				return new DesktopSaveResult();
			}

			// Приводим значения режима фона к единому виду
			if (changes.Items.Count > 0)
			{
				var items = changes.Items
								   .Where(item => item[4] == "'UNGROUP_CODE'");

				foreach (var item in items)
				{
					// Case-insensitive, and numeric text parses too; unparseable background values
					// are left unchanged.
					if (Enum.TryParse(item[8], true, out DesktopBackgroundMode dbm))
					{
						item[8] = $"'{dbm}'";
					}
				}
			}

			if (changes.Widgets.Count > 0)
			{
				// В новом формате будет добавляться ещё параметер сетки на рабочем столе
				var widgets = changes.Widgets
									 .Where(widget => widget.Length == 19);

				foreach (var widget in widgets)
				{
					try
					{
						var widgetType = widget[4];
						// A numeric type becomes its quoted enum name; a number with no name gives
						// "''", and non-numeric text throws into the catch.
						widget[4] = $"'{Enum.GetName(typeof(WidgetType), Convert.ToInt32(widgetType))}'";

						var widgetParamsJsonStr = widget[18];
						var widgetParams = JsonConvert.DeserializeObject<List<WidgetParams>>(widgetParamsJsonStr);
						// Apostrophes are doubled inside the quoted XML, and an empty parameter
						// list becomes null.
						widget[18] = widgetParams.Count > 0
									 ? $"'{Allabex.Utilities.Serialization.XmlSerializationUtils.XmlSerializeToString(widgetParams).Replace("'", "''")}'"
									 : "null";

						if (widget[18].Length >= 8000)
						{
							// Serialized parameters of 8000 characters or more are dropped.
							widget[18] = "null";
						}
					}
					catch
					{
						// Any failure drops only the widget parameters; an already rewritten type
						// in element 4 stays.
						widget[18] = "null";
					}
				}
			}

			var dt = changes.Desktop;
			// A desktop array that is null or not exactly 8 elements long skips the image step and
			// is saved as is.
			if ((dt?.Length ?? 0) != 8)
			{
				return await m_deskModelProvider.ResolveModel(DataSource, cancellationToken: cancellationToken).SaveDesktopAsync(changes, cancellationToken);
			}

			if (changes.Image != null && changes.ImageModified)
			{
				//сохраняем нарисованную картинку
				var fileName = string.Concat("bg_", changes.Desktop[6].Replace("'", ""), ".jpg");
				var phisicalPath = PathProvider.DesktopPathPhis(UserSession, fileName);

				if (System.IO.File.Exists(phisicalPath))
				{
					changes.Image = await System.IO.File.ReadAllBytesAsync(phisicalPath, cancellationToken);
				}
			}

			return await m_deskModelProvider.ResolveModel(DataSource).SaveDesktopAsync(changes, cancellationToken);
		}

		public async Task<object> Import()
		{
			try
			{
				// No ModelState check is done here because the action binds no parameters.
				return await DesktopUtils.ImportAsync(m_archiver, HttpContext, UserSession, m_desktopGroupModelProvider);
			}
			catch (Exception ex)
			{
				return Json(new { success = false, omitErrorMessage = true, error = await CreateAndLogError(ex, "Ошибка выполнения операции") });
			}
		}

		public async Task<object> GetDesktop([FromBody] DesktopRequestDto reuqestDto)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				var lnk = string.IsNullOrEmpty(reuqestDto.link) ? null : reuqestDto.link;
				// A non-empty link forces Code mode; otherwise the mode text is parsed, and
				// failure gives None.
				var md = lnk != null ? DesktopViewMode.Code :
					!Enum.TryParse(reuqestDto.mode, out DesktopViewMode tempMd) ? DesktopViewMode.None : tempMd;
				var o = await DesktopUtils.GetDesktopAsync(HttpContext,
					UserSession,
					lnk,
					reuqestDto.name,
					m_deskModelProvider,
					m_desktopGroupModelProvider,
					md);

				return o;
			}
			catch (Exception ex)
			{
				return Json(new object[] { "ERROR", await CreateAndLogError(ex, "Ошибка при получении рабочего стола.") });
			}
		}
	}
}
