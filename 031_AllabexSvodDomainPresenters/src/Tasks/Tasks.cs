/*
 * Holds the static Tasks class, whose public methods carry a task name in a TaskAttribute,
 * TriggerAttribute or TaskSchedulerAttribute and are invoked by that name from menus, grids,
 * start-up triggers and the scheduler. Most of them read their options from SvodTaskDescription
 * key/value pairs. Many do their data work inside a background handler built with BghBuilder or
 * BghInViewContextBuilder. Results pass from the work lambda to the OnCompleted callback through
 * captured local variables, and failures go to SaveAndShowSvodError. Views are opened either
 * directly on IBaseSvodView or through presenters resolved from DomainProvider.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
	#region Using

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Text;

	using Allabex.Core;
	using Allabex.Core.Collections;
	using Allabex.Core.Data;
	using Allabex.Core.DomainControllers;
	using Allabex.Core.DomainControllers.Abstract.Multithreading;
	using Allabex.Core.DomainControllers.Abstract.Presenters;
	using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
	using Allabex.Core.DomainControllers.Tasks;
	using Allabex.Core.DomainControllers.Tasks.Triggers;
	using Allabex.Core.DomainModels;
	using Allabex.Core.DomainModels.Abstract;
	using Allabex.Core.DomainModels.Storage;
	using Allabex.Core.DomainObjects;
	using Allabex.Core.Identifiers;
	using Allabex.Core.Multithreading;
	using Allabex.Core.ResourceProvider;
	using Allabex.Core.Serialization;
	using Allabex.Core.Tasks;
	using Allabex.Core.Tasks.Triggers;
	using Allabex.Core.Utils;
	using Allabex.Core.Views;
	using Allabex.Core.Views.Abstract;
	using Allabex.Core.Views.Abstract.Frame;
	using Allabex.Core.Views.Abstract.Frame.FrameInfo;
	using Allabex.Core.Views.Abstract.ViewContext;
	using Allabex.Core.Views.Objects;
	using Allabex.Core.Views.UI.Abstract;
	using Allabex.Core.Views.ViewStates;
	using Allabex.Meta.DomainControllers.Models;
	using Allabex.Meta.DomainControllers.Presenters;
	using Allabex.Meta.Images;
	using Allabex.Svod.DomainModels;
	using Allabex.Svod.DomainModels.Abstract;
	using Allabex.Svod.DomainModels.Admin;
	using Allabex.Svod.DomainModels.Dictionary;
	using Allabex.Svod.DomainModels.Dictionary.Abstract;
	using Allabex.Svod.DomainModels.Dictionary.Cache;
	using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
	using Allabex.Svod.DomainModels.Dictionary.UniDict;
	using Allabex.Svod.DomainModels.Options;
	using Allabex.Svod.DomainModels.Tasks;
	using Allabex.Svod.DomainObjects.ModelIdentifiers;
	using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
	using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
	using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
	using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
	using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
	using Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal;
	using Allabex.Svod.DomainPresenters.Presenters;
	using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
	using Allabex.Svod.DomainPresenters.Presenters.Options;
	using Allabex.Svod.DomainPresenters.Presenters.Report;
	using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
	using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;
	using Allabex.Svod.Utils;
	using Allabex.Svod.Utils.Constants;
	using Allabex.Svod.Utils.Enums;
	using Allabex.Svod.Utils.Html;
	using Allabex.Svod.Utils.Structures;
	using Allabex.Svod.Utils.Structures.Dictionary;
	using Allabex.Svod.Utils.Structures.Report.SavedForm;
	using Allabex.Svod.Utils.Utils;
	using Allabex.Svod.Views.UI;
	using Allabex.Svod.Views.UI.Abstract;
	using Allabex.Svod.Views.UI.Dictionary.Abstract;
	using Allabex.Svod.Views.ViewStates;
	using Allabex.Svod.Views.ViewStates.Report;
	using Allabex.Svod.Views.ViewStates.Report.TaskList;
	using Allabex.Webservice.Lib;

	#endregion

	/// <summary>
	/// 	Задачи
	/// </summary>
	public static class Tasks
	{
		#region Tasks procedures

		/// <summary>
		/// 	Сохраняет ошибку в журнал и показывает её пользователю
		/// </summary>
		public static void SaveAndShowSvodError(string message, Exception exception)
		{
			// Forwards to the method of the same name in the DomainModels Tasks class, so
			// presenter code and model code share one error path.
			Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(message, exception);
		}

		/// <summary>
		/// 	Очистка внутреннего кэша Свода
		/// </summary>
		public static void ClearSvodCacheInternal()
		{
			// The generic object cache is cleared only when caching is enabled, but the dictionary
			// storage and dictionary cache below are cleared on every call.
			if (CacheHelper.CachingEnabled)
			{
				CacheHelper<object>.ClearCache(true);
			}

			// DictionaryStorage.Current and DictionaryCache are both reset, so the next dictionary
			// access reloads its data rather than reusing stale entries.
			DictionaryStorage.Current.Clear();

			DictionaryCache.ClearCache();
		}

		/// <summary>
		///  Метод для срабатывания на главном источнике данных при запуске приложения. Проверка версии клиента кэша на сервере и при несовпадении кэша, очиста локального кэша.
		/// </summary>
		/// <param name="dataSources"></param>
		[TriggerAttribute(typeof(StartTrigger))]
		[TaskAttribute("CheckCache", "Проверка кэша", "Проверка кэша", true)]
		public static void CheckCache(IEnumerable<DataSource> dataSources)
		{
			// Nothing runs offline or in the web client; otherwise every data source is visited,
			// but only those with IsMain set do any work.
			if (!ApplicationState.IsOffline && !SvodApplication.IsWebClient)
			{
				foreach (var item in dataSources)
				{
					// The lambda below uses this per-iteration copy, so it talks to the data
					// source of the current loop pass.
					var source = item;
					if (item.IsMain)
					{
						// The "-" start value stands for an unknown version: if nothing is stored
						// locally, it differs from any real server version and forces a cache
						// clear.
						string currentCacheVersion = "-";

						Core.Multithreading.IBackgroundHandler bgHandler = BghBuilder.FromBackgroundCommand((bgh, out result, prms) =>
						{
							// Кэш лежит в БД клиента.
							var csd = new LoadDataStorageKey("CLIENT_CACHE_ACTUAL_VERSION", "CLIENT_CACHE_ACTUAL_VERSION", null, null, null);
							// Reads the stored client cache version from local storage under the
							// CLIENT_CACHE_ACTUAL_VERSION key; the same key is written back
							// further down.
							var cacheDS = LoadDataStorage.GetData(csd);

							// The version is taken from the first cell of the first table only
							// when a table, a row and a column are all present; otherwise the "-"
							// marker stays.
							if (cacheDS != null && cacheDS.Tables.Count > 0 && cacheDS.Tables[0].Rows.Count > 0 && cacheDS.Tables[0].Columns.Count > 0)
							{
								currentCacheVersion = cacheDS.Tables[0].Rows[0][0].ToString();
							}

							// Получим актуальную версию кэша с сервера.
							string actualCacheVersion = LoadDataModel2.GetActualCacheVersion(bgh, new LoadDataContext2(source));

							// This is an ordinal comparison. For example, a stored "-" against a
							// server "17" is a mismatch and the cache is cleared, while a stored
							// "17" against "17" leaves everything as is.
							if (!string.Equals(currentCacheVersion, actualCacheVersion))
							{
								// Версии кэша на клиенте и сервере не совпадают.
								ErrorHelper.LogError(string.Format("Несовпадение версий кэша: {0} - {1}. Запускаем очистку кэша", currentCacheVersion, actualCacheVersion));
								// The cache is cleared before the new version is stored. If the
								// clear throws, the old version stays recorded and the check
								// repeats on the next start.
								Tasks.ClearSvodCacheInternal();
								// Запишим в словарь на клиенте версию кэша с сервера.
								var ds = new DataSet();
								// Builds a one-table, one-column, one-row DataSet holding the
								// server version, in the same shape the read above expects at
								// Tables[0].Rows[0][0].
								DataTable dt = ds.Tables.Add();
								dt.Columns.Add("COL");
								dt.Rows.Add(new object[] { actualCacheVersion });
								ds.AcceptChanges();

								var sd = new LoadDataStorageKey("CLIENT_CACHE_ACTUAL_VERSION", "CLIENT_CACHE_ACTUAL_VERSION", null, null, null);
								LoadDataStorage.PutData(sd, ds);
							}

							// The handler returns no result object; the cache check only has side
							// effects.
							result = null;

							return true;
						}, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Sync).OnFailed((s, e) =>
						{
							// Any exception from the version check is logged and shown to the user
							// with its own message.
							Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
						}).Build(new ViewContext() { BGHandlerType = BGHandlerTypes.Sync }, new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

						// The operation is started only if the built handler reports ready;
						// otherwise the check is silently skipped for this source.
						if (bgHandler.IsReady)
						{
							bgHandler.ExecuteOperation("Проверка кэша...");
						}
					}
				}
			}
		}

		/// <summary>
		///  Используется в главном и второстепенном меню. 
		/// 	Проводит задачу, описанную в запросе, передаваемом в переменной taskQuery. 
		/// 	Есть возможность предварительного вывода на форму сообщения taskConfirmMessage,
		/// 	выполнения задачи в фоновом потоке с сообщением taskBackgroundMessage, вывода протокола выполнения протокола taskShowProtocol, 
		/// 	обновления выборки после выполнения задачи taskReload и вывода сообщния об успешном или не успешном выполнении задачи 
		/// 	taskSuccessMessage, taskFailedMessage
		/// </summary>
		/// <param name="presenter"></param>
		/// <param name="view"></param>
		/// <param name="tasks"></param>
		/// <param name="dataSource"></param>
		[TaskAttribute("Svod.ExecuteQuery")]
		public static void ExecuteQuery(ISimplePresenter presenter, IView view, SvodTaskDescription tasks, DataSource dataSource = null)
		{
			// Every option has a default, so an unset message stays empty and disables its step:
			// no confirmation, no completion box, and the exception text on failure.
			string taskConfirmMessage = string.Empty, taskBackgroundMessage = string.Empty;
			string taskQuery = string.Empty, taskQueryPg = string.Empty;
			string taskOnCompleteMessage = string.Empty, taskOnFailedMessage = string.Empty;
			bool reloadOnComplete = false;
			bool showProtocol = false;
			string protocolTitle = string.Empty, protocolFields = string.Empty;
			DataSet queryResult = null;

			// Keys are lowercased before matching, so "TaskQuery" and "taskquery" are treated
			// alike. Unknown keys are ignored, and a repeated key keeps its last value.
			foreach (var item in tasks.GetParams())
			{
				string argType = item.Key.ToLower();

				switch (argType)
				{
					case "taskquery":
						taskQuery = item.Value;

						// Each [GUID] placeholder in the query is replaced by one freshly
						// generated Guid, so all placeholders in one query get the same value,
						// while the pg query gets a different one.
						if (taskQuery.Contains("[GUID]"))
						{
							Guid guid = Guid.NewGuid();
							taskQuery = taskQuery.Replace("[GUID]", guid.ToString());
						}

						break;
					case "taskquerypg":
						taskQueryPg = item.Value;

						if (taskQueryPg.Contains("[GUID]"))
						{
							Guid guid = Guid.NewGuid();
							taskQueryPg = taskQueryPg.Replace("[GUID]", guid.ToString());
						}

						break;
					case "taskbackgroundmessage":
						taskBackgroundMessage = item.Value;
						break;
					case "taskconfirmmessage":
						taskConfirmMessage = item.Value;
						break;
					case "taskoncompletemessage":
						taskOnCompleteMessage = item.Value;
						break;
					case "taskonfailedmessage":
						taskOnFailedMessage = item.Value;
						break;
					case "taskreloadoncomplete":
						// Convert.ToBoolean accepts only "true" or "false" in any case, plus
						// surrounding whitespace. Any other text throws a FormatException before
						// anything is run.
						reloadOnComplete = Convert.ToBoolean(item.Value);
						break;
					case "taskshowprotocol":
						showProtocol = Convert.ToBoolean(item.Value);
						break;
					case "taskprotocoltitle":
						protocolTitle = item.Value;
						break;
					case "taskprotocolfields":
						protocolFields = item.Value;
						break;
				}
			}

			// When a confirmation text is set, any answer other than OK ends the task before the
			// query runs.
			if (!string.IsNullOrEmpty(taskConfirmMessage))
			{
				if (ChooseBox.Show(
						taskConfirmMessage,
						"Внимание",
						ChooseBoxButtons.OKCancel,
						ChooseIcons.Question,
						ChooseBoxDefaultButton.Button1) != ChooseBoxDialogResult.OK)
				{
					return;
				}
			}

			// The query runs in the presenter's background command. queryResult is filled inside
			// the work lambda and read later in OnCompleted.
			presenter.BeginBackgroundCommand(
				taskBackgroundMessage,
				BghInViewContextBuilder.FromBackgroundCommand((bghandler, out result, parameters) =>
					{
						// Uses the explicit dataSource when one is given, and otherwise the
						// presenter's own data source. Both query variants are passed, and
						// LoadDataModel2 decides which one applies.
						queryResult = LoadDataModel2.ExecuteQuery(bghandler, taskQuery, taskQueryPg, new LoadDataContext2(dataSource ?? presenter.DataSource, false));

						result = null;

						return true;
					}).OnCompleted((s, e) =>
						{
							// The completion steps run in a fixed order: protocol first, then
							// reload, then the success message.
							if (showProtocol)
							{
								// When taskshowprotocol is true, the view must implement
								// IBaseDictionaryView, or this cast throws.
								Tasks.ShowTaskProtocol((IBaseDictionaryView)view, queryResult, protocolTitle, protocolFields);
							}

							if (reloadOnComplete)
							{
								presenter.BeginReload();
							}

							if (!string.IsNullOrEmpty(taskOnCompleteMessage))
							{
								ChooseBox.Show(
									taskOnCompleteMessage,
									"Внимание",
									ChooseBoxButtons.OK,
									ChooseIcons.Information);
							}
						}
						).OnFailed((s, e) =>
						{
							// A configured failure text replaces the exception message shown to
							// the user; the exception itself is still passed along.
							Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(string.IsNullOrEmpty(taskOnFailedMessage) ? e.Message : taskOnFailedMessage, e);
						})
						);
		}

		///<summary>
		/// 	Выводит протокол вызова задачи
		///</summary>
		///<param name="view">Представление, в котором вызывается отображение протокола</param>
		///<param name="dataSet">DataSet с данными, из которых формируем протокол</param>
		///<param name="protocolTitle">Заголовок протокола</param>
		///<param name="protocolFields">Поля, выводимые в протокол</param>
		public static void ShowTaskProtocol(IBaseDictionaryView view, DataSet dataSet, string protocolTitle, string protocolFields)
		{
			// Nothing is shown unless the first table exists and has at least one row; an empty
			// result produces no protocol window.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				Dictionary<string, string> reportFields = null;

				// When no field list is given, reportFields stays null and GetHtmlProtocol
				// receives null for the column mapping.
				if (!string.IsNullOrEmpty(protocolFields))
				{
					reportFields = new Dictionary<string, string>();
					// The field list is split on ';' into entries of the form "<column>-<header>",
					// where each side is wrapped in one character on each end.
					foreach (string item in protocolFields.Split(';'))
					{
						string[] fieldDescriptions = item.Split('-');
						// Entries that do not split into exactly two parts on '-' are skipped,
						// including names that themselves contain a dash.
						if (fieldDescriptions.Length == 2)
						{
							// Strips the first and last character of each side. For example,
							// "[CODE]-[Код]" gives "[CODE]", and Substring(1, 6 - 2) yields
							// "CODE", with header "Код". Sides shorter than two characters throw,
							// and a repeated column name throws on Add.
							reportFields.Add(fieldDescriptions[0].Substring(1, fieldDescriptions[0].Length - 2), fieldDescriptions[1].Substring(1, (fieldDescriptions[1].Length - 2)));
						}
					}
				}

				// Only the first table of the DataSet is rendered into HTML and handed to the
				// view.
				StringBuilder html = SvodHtmlProtocol.GetHtmlProtocol(dataSet.Tables[0], reportFields, protocolTitle);
				view.ShowHtmlProtocol(html.ToString());
			}
		}

		/// <summary>
		/// 	Открывает окно формы для отображения и изменения настроек текущего приложения.
		/// </summary>
		/// <param name="presenter">Докер контроллер</param>
		/// <param name="tasks">Задачи</param>
		[TaskAttribute("Svod.OpenSettings")]
		public static void OpenSettings(ISimplePresenter presenter, SvodTaskDescription tasks)
		{
			string groupCode = string.Empty;
			// Only the "groupcode" parameter is read; without it, an empty group code is passed
			// on.
			foreach (var item in tasks.GetParams())
			{
				string argType = item.Key.ToLower();

				switch (argType)
				{
					case "groupcode":
						groupCode = item.Value;
						break;
				}
			}
			// Always opens settings against the current user's original data source, regardless of
			// which presenter called the task.
			SvodOptionsPresenter.OpenSettings(SvodApplication.CurrentUser.OriginalDataSource, groupCode);
		}

		/// <summary>
		/// Открывает окно для просмотра значения активной ячейки
		/// </summary>
		/// <param name="view">Вид</param>
		/// <param name="active_cell_value">Значение для показа</param>
		/// <param name="tasks">Параметры задачи</param>
		[TaskAttribute("Svod.ShowGridCellValue")]
		public static void ShowGridCellValue(IView view, object active_cell_value, SvodTaskDescription tasks)
		{
			// The window opens only for views implementing IBaseSvodView and for a cell value that
			// is not null, DBNull or empty; in every other case the call does nothing.
			if (view is IBaseSvodView && !active_cell_value.IsNullOrDBNullOrEmpty())
			{
				string title = "Сообщение";
				// tasks may be null, in which case the default title is kept. A "title" parameter
				// replaces it, and the last one wins.
				if (tasks != null)
				{
					foreach (var item in tasks.GetParams())
					{
						string argType = item.Key.ToLower();

						switch (argType)
						{
							case "title":
								title = item.Value;
								break;
						}
					}
				}

				((IBaseSvodView)view).ShowPlainText(title, active_cell_value.ToString());
			}
		}

		/// <summary>
		/// 	Открывает окно для просмотра значения активной ячейки
		/// </summary>
		/// <param name="view">Вид</param>
		/// <param name="active_cell_text">Значение для показа</param>
		/// <param name="tasks">Параметры задачи</param>
		[TaskAttribute("Svod.ShowGridCellText")]
		public static void ShowGridCellText(IView view, object active_cell_text, SvodTaskDescription tasks)
		{
			// Same rules as ShowGridCellValue, but applied to the cell's display text rather than
			// its value.
			if (view is IBaseSvodView && !active_cell_text.IsNullOrDBNullOrEmpty())
			{
				string title = "Сообщение";
				if (tasks != null)
				{
					foreach (var item in tasks.GetParams())
					{
						string argType = item.Key.ToLower();

						switch (argType)
						{
							case "title":
								title = item.Value;
								break;
						}
					}
				}
				((IBaseSvodView)view).ShowPlainText(title, active_cell_text.ToString());
			}
		}

		/// <summary>
		/// Открывает окно для просмотра и последующего редактирования значения активной ячейки
		/// </summary>
		/// <param name="view">Вид</param>
		/// <param name="active_cell_value">Значение для показа</param>
		/// <param name="override_html">переопределение отображения</param>
		/// <param name="tasks">Параметры задачи</param>
		[TaskAttribute("Svod.ShowGridCellHtml")]
		public static void ShowGridCellHtml(IView view, object active_cell_value, string override_html, SvodTaskDescription tasks)
		{
			// Shows the cell as HTML under the default title "Протокол", again only for
			// IBaseSvodView and a non-empty cell.
			if (view is IBaseSvodView && !active_cell_value.IsNullOrDBNullOrEmpty())
			{
				string title = "Протокол";
				bool use_override_html = false;
				if (tasks != null)
				{
					foreach (var item in tasks.GetParams())
					{
						string argType = item.Key.ToLower();

						switch (argType)
						{
							case "title":
								title = item.Value;
								break;

							// The override HTML is used only when this flag is true and
							// override_html is not empty. In every other case, the cell value's
							// string form is rendered.
							case "use_override_html":
								use_override_html = Convert.ToBoolean(item.Value);
								break;
						}
					}
				}

				((IBaseSvodView)view).ShowHtmlProtocol(
					use_override_html
						? string.IsNullOrEmpty(override_html) ? active_cell_value.ToString() : override_html
						: active_cell_value.ToString(),
					title);
			}
		}

		/// <summary>
		/// Открывает окно с экстендед протоколом
		/// </summary>
		/// <param name="dataSource">Источник данных</param>
		/// <param name="link_log">линк на лог</param>
		[TaskAttribute("Svod.SystemJournalShowExtendedProtocol")]
		public static void SystemJournalShowExtendedProtocol(DataSource dataSource, int link_log)
		{
			// Opens a modal presenter for the SYSTEM_JOURNAL_LOG_DETAIL entity, limited to the
			// single log link given and rendered as HTML.
			DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(
				dataSource,
				"SYSTEM_JOURNAL_LOG_DETAIL",
				new BaseDictionaryIdentifier { ObjectLinks = new List<int> { link_log }, ShowAsHtml = true },
				new FrameContext(FrameType.Modal) { FrameInfo = new FrameInfo { Text = "Протокол события", Icon = ResourceProvider.LoadIconFromImage("document") } })
				.BeginOpen();
		}

		/// <summary>
		/// Загрузка и открытие файла из сервиса загрузок
		/// </summary>
		/// <param name="view">Вид</param>
		/// <param name="active_cell_value">Значение для показа</param>
		[TaskAttribute("Svod.LoadAndOpenFileFromUploadService")]
		public static void LoadAndOpenFileFromUploadService(IView view, object active_cell_value)
		{
			// An empty cell ends the task before any background work starts.
			if (active_cell_value.IsNullOrDBNullOrEmpty())
			{
				return;
			}

			string fileName = null;

			// The download runs in an async background handler. fileName is written by the work
			// lambda and read in OnCompleted.
			var bg = BghBuilder.FromBackgroundCommand((bgHandler, out result, parameters) =>
			{
				result = null;

				//Инициализируем загрузчик документов, если требуется
				ImagesListModel.Initialize(bgHandler, SvodApplication.CurrentUser.OriginalDataSource);

				// ImagesListModel.Initialize is called just before this line, so the file loader
				// for the user's original data source is set up before Get and Download use it.
				FileLoader loader = FileLoader.Get(SvodApplication.CurrentUser.OriginalDataSource);
				fileName = loader.Download(active_cell_value.ToString());

				return true;
			}).BGHandlerType(BGHandlerTypes.Async).OnCompleted((s, e) =>
			{
				// The outcome is acted on only for the Ok complete state; any other state closes
				// silently.
				if (e == CompleteState.Ok)
				{
					// An empty returned file name means the download found nothing, and the user
					// gets a warning instead of an open attempt.
					if (string.IsNullOrEmpty(fileName))
					{
						ChooseBox.Show(
						"Файл не найден",
						"Внимание",
						ChooseBoxButtons.OK,
						ChooseIcons.Warning);
					}
					else
					{
						// The file opens only through an IBaseSvodView; other views get no
						// feedback after a successful download.
						var svodView = view as IBaseSvodView;
						if (svodView != null)
						{
							svodView.FileOpen(fileName);
						}
					}
				}
			}).OnFailed((s, e) =>
				{
					Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e);
				}).Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

			// The operation starts only if the handler reports ready.
			if (bg.IsReady)
			{
				bg.ExecuteOperation("Загрузка файла...");
			}
		}

		/// <summary>
		/// Операция «Вызвать отчёт» в меню «Просмотр». 
		/// Отображаемый выгружаемый файл, находящийся в архиваторе
		/// </summary>
		/// <param name="dataSource">Источник данных</param>
		/// <param name="entityId">Идентификатор файла</param>
		/// <param name="html">Html-текст</param>
		/// <param name="title">Заголовок</param>
		[TaskAttribute("Svod.ShowHtmlProtocolInTab")]
		public static void ShowHtmlProtocolInTab(DataSource dataSource, string entityId, string html, string title = null)
		{
			// Tab variant of ShowHtmlProtocol: it passes isModal false, so the protocol opens as a
			// tab.
			ShowHtmlProtocol(dataSource, entityId, html, false, title);
		}
		
		/// <summary>
		/// Операция «Вызвать отчёт» в меню «Просмотр». 
		/// Отображаемый выгружаемый файл, находящийся в архиваторе
		/// </summary>
		/// <param name="dataSource">Источник данных</param>
		/// <param name="entityId">Идентификатор файла</param>
		/// <param name="html">Html-текст</param>
		/// <param name="title">Заголовок</param>
		[TaskAttribute("Svod.ShowHtmlProtocolModal")]
		public static void ShowHtmlProtocolModal(DataSource dataSource, string entityId, string html, string title = null)
		{
			ShowHtmlProtocol(dataSource, entityId, html, true, title);
		}

		/// <summary>
		/// Операция открытия или в модальном окне, или в окне-вкладке html-протокола с заголовком
		/// </summary>
		/// <param name="dataSource">dataSource</param>
		/// <param name="entityId">entityId</param>
		/// <param name="html">html</param>
		/// <param name="isModal"> </param>
		/// <param name="title">Заголовок</param>
		private static void ShowHtmlProtocol(DataSource dataSource, string entityId, string html, bool isModal, string title = null)
		{
			// Each call gets a new Guid in the identifier. Even with the same entityId, every call
			// is a separate identifier, and an empty title falls back to "Протокол".
			DomainProvider.ResolvePresenter<HtmlViewPresenter>(dataSource, entityId,
				new BaseDictionaryIdentifier { ShowAsHtml = true, Guid = Guid.NewGuid() },
				new FrameContext(isModal ? FrameType.Modal : FrameType.Tabbed)
				{ FrameInfo = new FrameInfo { Text = !string.IsNullOrEmpty(title) ? title : "Протокол", Icon = ResourceProvider.LoadIconFromImage("document") } })
				.BeginOpen(new HtmlViewState(html));
		}

		/// <summary>
		/// Открывает браузер переходя по ссылке из ячейки
		/// </summary>
		/// <param name="view">Вид</param>
		/// <param name="active_cell_text">Текст с ссылкой</param>
		[TaskAttribute("Svod.OpenHyperLinkFromCell")]
		public static void OpenHyperLinkFromCell(IView view, object active_cell_text)
		{
			// Only a non-empty cell is opened.
			if (!active_cell_text.IsNullOrDBNullOrEmpty())
			{
				// Builds an Internet shortcut file next to a new temp-file name by changing its
				// extension to .url.
				string path = Path.ChangeExtension(Path.GetTempFileName(), "url");
				using (StreamWriter writer = new StreamWriter(path))
				{
					writer.WriteLine("[InternetShortcut]");
					// The cell text is escaped with Uri.EscapeUriString before it goes into the
					// URL= line; for example, spaces become %20.
					writer.WriteLine("URL=" + Uri.EscapeUriString(active_cell_text.ToString()));
					writer.Flush();
				}
				// Process.Start receives the .url path, so the shortcut is opened by whatever
				// program is associated with that file type.
				Process.Start(path);
			}
		}

		/// <summary>
		/// Используется для взаимодействия с навигатором отчетов. При открытии аналогичная операция выполняется (открывается) тот же самый отчет
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="hyperlink"></param>
		[TaskAttribute("Svod.ActivateReportNavigationNodeByLink")]
		public static void ActivateReportNavigationNodeByLink(DataSource dataSource, string hyperlink)
		{
			// The prefix check is case-insensitive because the link is uppercased first.
			if (!string.IsNullOrEmpty(hyperlink) && hyperlink.ToUpper().StartsWith("R_BUDGET_HIERARCHY;"))
			{
				// For example, "r_budget_hierarchy;42" becomes "R_BUDGET_HIERARCHY;42", and
				// removing the prefix leaves "42".
				string report_id = hyperlink.ToUpper().Replace("R_BUDGET_HIERARCHY;", string.Empty);
				int linkOrganization;
				// Only an integer remainder is used. Anything else, such as an empty remainder,
				// ends the task without action.
				if (int.TryParse(report_id, out linkOrganization))
				{
					// The node is activated only if a hierarchy navigation presenter exists for
					// this data source and already has a view.
					ReportNavigationPresenter navigation = ReportNavigationPresenter.GetInstance(dataSource, ReportNavigationMode.Hierarchy);
					if (navigation != null && navigation.View != null)
					{
						navigation.View.ActivateNodeWithLink(linkOrganization);
					}
				}
			}
		}
		#endregion

		#region OpenSystemJournal procedures

		/// <summary>
		/// Выводит окно системного журнала
		/// </summary>
		/// <param name="outcomeInfo"></param>
		/// <param name="tasks"></param>
		/// <param name="link"></param>
		/// <param name="links"></param>
		/// <param name="savedForms"></param>
		/// <param name="values"></param>
		/// <param name="dataSource"></param>
		[TaskAttribute("Svod.OpenSystemJournal", "OpenSystemJournal")]
		public static void OpenSystemJournal(
			ISimpleModel outcomeInfo,
			SvodTaskDescription tasks = null,
			object link = null,
			List<int> links = null,
			List<SavedFormOpenInfo> savedForms = null,
			List<DataRow> values = null,
			DataSource dataSource = null)
		{
			// Links from the links list take precedence; the single link argument is used only
			// when it is an int and the list gave nothing.
			var jLinks = new List<JournalLinks>();
			if (links != null)
			{
				jLinks.AddRange(links.Select(l => new JournalLinks(l)));
			}

			if (link is int && jLinks.Count == 0)
			{
				jLinks.Add(new JournalLinks((int)link));
			}

			var id = new SystemJournalViewIdentifier
			{
				Links = jLinks,
				SavedForms = savedForms,
				ModesAndEvents = new List<KeyValuePair<int, int>>()
			};

			var title = "Журнал событий";
			string title2 = null;
			var mode = string.Empty;
			var modes = new List<int>();
			var eventLinks = new List<int>();

			// For dictionary models, the entity title is appended in parentheses to the default
			// window title.
			var entity = outcomeInfo as BaseDictionaryModel;
			if (entity != null)
			{
				title = string.Format("{0}({1})", title, entity.Title);
			}

			// outcomeInfo must not be null, because its EntityID selects the journal mode and the
			// way links and titles are gathered.
			switch (outcomeInfo.EntityID.Value)
			{
				case "DICTIONARY_UCHR":
					id.Mode = SystemJournalType.UchrDict;
					// For an organization model with no links passed in, the mode switches to
					// Organizations and the journal is keyed by the model's OrganizationLink.
					var uchrModel = outcomeInfo as OrganizationModel;
					if (uchrModel != null && id.Links.Count == 0)
					{
						id.Mode = SystemJournalType.Organizations;
						id.Links = new List<JournalLinks>
						{
							new JournalLinks(uchrModel.OrganizationLink)
						};
					}
					break;

				case "DICTIONARY_BUDG_TYPE":
					id.Mode = SystemJournalType.BudgetTypes;
					break;

				case "DICTIONARY_POST":
					id.Mode = SystemJournalType.Positions;
					break;

				case "DICTIONARY_BUDG":
					id.Mode = SystemJournalType.Budgets;
					break;

				case "DICTIONARY_UCHR_TYPE":
					id.Mode = SystemJournalType.UchrTypes;
					break;

				case "DICTIONARY_ATTRIBUTE":
					id.Mode = SystemJournalType.Attributes;
					break;

				case "USERS":
					id.Mode = SystemJournalType.Users;
					var user = outcomeInfo as UserModel2;
					if (user != null)
					{
						// A user without a LogLink keeps Users mode but gets no user filter and no
						// user title; the break leaves the switch early.
						if (user.LogLink == null)
						{
							// Пользователь не залогирован.
							break;
						}

						title = string.Format("Журнал событий({0})", user.Login);
						var lgUser = new List<int>();
						lgUser.Add(user.LogLink.Value);
						id.Users = lgUser;
						// For a logged user, the journal is filtered by that user's log link, and
						// any object links passed in are dropped.
						id.Links.Clear();
						title2 = string.Format("Выполненные пользователем [{0}] действия", user.Login);
					}

					break;

				case "SVOD_USER_LIST":
					id.Mode = SystemJournalType.UserList;
					break;

				case "REPORT_GENERATOR":
					id.Mode = SystemJournalType.ReportDesigner;
					break;

				case "DICTIONARY_FORM_GROUP":
					id.Mode = SystemJournalType.ReportFormGroup;
					break;

				case "TASK_LIST":
				case "REPORT_FORM":
					// Task lists and report forms need saved forms; without any, the method
					// returns and no journal opens.
					id.Mode = SystemJournalType.ReportForms;
					((SavedFormsDictionaryIdentifier)id).SavedForms = savedForms;
					if (savedForms == null || savedForms.Count == 0)
					{
						return;
					}

					break;

				case "DICTIONARY_EDS_LEVEL":
					id.Mode = SystemJournalType.DictionEdsLevel;
					break;

				case "UNIDICT_TREE":
					id.Mode = SystemJournalType.UniDict;
					if (values != null)
					{
						// Each selected row must contain an int LINK_DICTION, or the cast throws.
						// Each row adds one link.
						id.Links.AddRange(values.Select(r => new JournalLinks((int)r["LINK_DICTION"])));
						// The secondary title lists every selected row as "[CODE] NAME_SHORT",
						// each followed by a <br/> line break.
						title2 = values.Aggregate("Универсальный справочник <br/>", (current, row) => current + (string.Format("[{0}] {1} <br/>", row["CODE"], row["NAME_SHORT"])));
					}

					title = "Журнал событий (Универсальный справочник)";
					break;
				case "UNIDICT_ITEM":
					id.Mode = SystemJournalType.UniDict;
					title = "Журнал событий (Универсальный справочник)";
					var unidict = outcomeInfo as UniDictItemModel;
					if (unidict != null)
					{
						// Uses the first row of the item's TabDiction table for the code and short
						// name, and the item identifier's link as the journal link.
						title2 = string.Format("Универсальный справочник <br/> [{0}] {1}", unidict.TabDiction.Rows[0]["CODE"], unidict.TabDiction.Rows[0]["NAME_SHORT"]);
						id.Links.Add(new JournalLinks(unidict.Identifier.Link));
					}
					break;

				case "BUDGET_TREE":
					id.Mode = SystemJournalType.BudgetTree;
					title = string.Format("Журнал событий ({0})", SvodApplication.Localization.BudgetTreeWindowTitle);
					if (values != null)
					{
						id.Links.AddRange(values.Select(r => new JournalLinks((int)r["LINK_HISTORY"])));
						// Each row contributes its LINK_HISTORY link and a "Версия от" line with
						// its DATE in short date format; DATE must be a DateTime.
						title2 = values.Aggregate(string.Format("{0} <br/>", SvodApplication.Localization.BudgetTreeWindowTitle), (current, row) => current + (string.Format("Версия от {0} <br/>", ((DateTime)row["DATE"]).ToShortDateString())));
					}

					break;

				default:
					id.Mode = SystemJournalType.Other;
					break;
			}

			// Task parameters are applied after the switch, so title1 and title2 here override the
			// titles chosen above. Keys are compared ignoring case.
			if (tasks != null)
			{
				foreach (var item in tasks.GetParams())
				{
					if (item.Key.Equals("title1", StringComparison.OrdinalIgnoreCase))
					{
						title = item.Value;
					}

					if (item.Key.Equals("title2", StringComparison.OrdinalIgnoreCase))
					{
						title2 = item.Value;
					}

					if (item.Key.Equals("mode", StringComparison.OrdinalIgnoreCase))
					{
						mode = item.Value;
					}

					// LINK_MODE and LINK_EVENT are comma lists of integers. Entries that do not
					// parse, such as "a" in "1,a,3", are skipped.
					if (item.Key.Equals("LINK_MODE", StringComparison.OrdinalIgnoreCase))
					{
						foreach (string linkMode in item.Value.Split(new char[] { ',' }))
						{
							int linkModeInt;
							if (int.TryParse(linkMode, out linkModeInt))
							{
								modes.Add(linkModeInt);
							}
						}
					}

					if (item.Key.Equals("LINK_EVENT", StringComparison.OrdinalIgnoreCase))
					{
						foreach (string linkEvents in item.Value.Split(new char[] { ',' }))
						{
							int linkEventInt;
							if (int.TryParse(linkEvents, out linkEventInt))
							{
								eventLinks.Add(linkEventInt);
							}
						}
					}
				}
			}

			// Modes without explicit events are paired with every event number from 0 through 9,
			// as produced by Enumerable.Range(0, 10).
			if (eventLinks.Count == 0 && modes.Count > 0)
			{
				// Показать все события
				eventLinks.AddRange(Enumerable.Range(0, 10));
			}

			// Builds every mode/event pair. For example, modes [1, 2] and events [5, 7] give
			// (1,5), (1,7), (2,5) and (2,7); with no modes, nothing is added.
			modes.ForEach(ml =>
							  {
								  eventLinks.ForEach(el =>
								  {
									  id.ModesAndEvents.Add(new KeyValuePair<int, int>(ml, el));
								  });
							  });

			// The secondary title survives only when there is more than one link or more than one
			// saved form. This also applies to a title2 set through task parameters.
			title2 = (id.Links.Count > 1 || ((((SavedFormsDictionaryIdentifier)id).SavedForms != null) && (((SavedFormsDictionaryIdentifier)id).SavedForms.Count > 1))) ? title2 : null;
			// JOURNAL_ALL widens only the ReportForms mode to All. It then needs
			// outcomeInfo.OutcomeIdentifier to be a ReportTaskListIdentifier, or the cast throws.
			if (id.Mode == SystemJournalType.ReportForms && mode.Equals("JOURNAL_ALL", StringComparison.OrdinalIgnoreCase))
			{
				id.Mode = SystemJournalType.All;
				// When the identifier has periods, the journal starts at the earliest period
				// StartDate among them.
				var identifier = (ReportTaskListIdentifier)outcomeInfo.OutcomeIdentifier;
				if (identifier.Periods != null && identifier.Periods.Any())
				{
					id.StartDate = identifier.Periods.Min(p => p.StartDate);
				}
			}

			FrameContext context = new FrameContext(FrameType.Tabbed) { FrameInfo = new FrameInfo { Text = title } };
			// Falls back to the current user's original data source when none is given, and opens
			// the journal progressively in a tab, with title2 as the view state text.
			DomainProvider.ResolvePresenter<SystemJournalViewPresenter>(dataSource ?? SvodApplication.CurrentUser.OriginalDataSource, id, context)
				.BeginProgressiveOpen(new SystemJournalViewState() { Text = title2 });
		}
		#endregion

		#region PrintList procedures

		/// <summary>
		/// 	Задача, вызываемая из контекстного меню на списке.
		/// 	Выводит постранично список документов в файл и затем вызывает программу просмотра этого
		/// 	документа.
		/// 	Действует только для форм, унаследованных от интерфейса
		/// 	ICalcField и имеющих эти свойства
		/// </summary>
		/// <param name="view"></param>
		/// <param name="outcomeInfo"></param>
		/// <param name="grid"></param>
		/// <param name="tasks"></param>
		[TaskAttribute("Svod.PrintBigList")]
		public static void PrintBigList(IView view, ISimpleModel outcomeInfo, object grid = null, SvodTaskDescription tasks = null)
		{
			// The local path needs both an Excel-convertible view and a dictionary model loaded
			// through the local database; otherwise printing is delegated.
			var excelInterface = view as IConvertibleToExcel;
			var dictModel = outcomeInfo as IDictionaryModel;

			if (excelInterface != null && dictModel != null && dictModel.LoadByLocalDb)
			{
				// The print presenter is created for this call only and disposed by the using
				// block once PrintList returns.
				using (PrintPresenter printPresenter = PresenterProvider.ResolvePresenter<PrintPresenter>(outcomeInfo.DataSource))
				{
					printPresenter.PrintList(new BaseViewableOutcomeInfo
					{
						ViewContext = view.ViewContext,
						Outcome = dictModel.LocalDbOutcome,
						View = (IBaseView)view
					}, view.Caption, string.Empty, string.Empty, string.Empty, outcomeInfo.EntityID.Value, excelInterface);
				}
			}
			else
			{
				// Falls back to the task registered as "Svod.PrintList" and passes it the grid
				// argument, which may be null.
				TaskProvider.Tasks["Svod.PrintList"].Execute(grid);
			}
		}
		#endregion

		#region BudgetTreeNode commands

		/// <summary>
		/// Отображение информации об узле дерева организаций и бюджетов
		/// </summary>
		/// <param name="view">Представление</param>
		/// <param name="link_budget">Линк бюджета</param>
		/// <param name="link_organization">Линк организации</param>
		/// <param name="title">Часть заголовка</param>
		[TaskAttribute("Svod.ShowBudgetTreeNodeInfo")]
		public static void ShowBudgetTreeNodeInfo(IView view, int link_budget, int link_organization, string title)
		{
			// html is filled in the background lambda and shown in OnCompleted.
			string html = null;

			var bg = BghBuilder.FromBackgroundCommand((bgHandler, out result, parameters) =>
			{
				result = null;

				var dt = new DataTable();
				DataSetUtils.AddColumn(dt, "Параметр", typeof(string));
				DataSetUtils.AddColumn(dt, "Значение", typeof(string));

				// Takes the first row of each lookup, so both the budget and the organization
				// query must return at least one row.
				DataRow dictBudget = LoadDataModel2.GetDictBudgets(bgHandler, link_budget, new LoadDataContext2(view.OutcomeInfo.DataSource)).Rows[0];
				dt.Rows.Add(new object[] { "Код бюджета", dictBudget["CODE"] });
				dt.Rows.Add(new object[] { "Наименование бюджета", dictBudget["NAME"] });

				DataRow dictOrganization = LoadDataModel2.GetDictOrganizations(bgHandler, link_organization, null, new LoadDataContext2(view.OutcomeInfo.DataSource)).Rows[0];
				dt.Rows.Add(new object[] { "Код организации", dictOrganization["CODE"] });
				dt.Rows.Add(new object[] { "Наименование организации", dictOrganization["NAME"] });
				dt.Rows.Add(new object[] { "ИНН", dictOrganization["INN"] });
				dt.Rows.Add(new object[] { "ОКТМО", dictOrganization["CODE_OKTMO"] });
				dt.Rows.Add(new object[] { "КПП", dictOrganization["KPP"] });
				dt.Rows.Add(new object[] { "КБП", dictOrganization["KBP"] });
				dt.Rows.Add(new object[] { "ОКВЭД", dictOrganization["CODE_OKVED"] });
				// Dates are formatted as day.month.four-digit year.
				dt.Rows.Add(new object[] { "Дата начала", string.Format("{0:dd.MM.yyyy}", dictOrganization["BEGIN_DATE"]) });
				dt.Rows.Add(new object[] { "Дата окончания", string.Format("{0:dd.MM.yyyy}", dictOrganization["END_DATE"]) });
				dt.Rows.Add(new object[] { "Код по сводному реестру", dictOrganization["CODE_EB"] });

				// The header mapping uses each column name as its own header, so both columns keep
				// their Russian captions. The caller's title heads the table.
				html = SvodHtmlProtocol.GetHtmlProtocol(dt, new Dictionary<string, string>() 
                { 
                    {"Параметр", "Параметр"},
                    {"Значение", "Значение"},
                }, title).ToString();

				return true;
			}, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Async).OnCompleted((s, e) =>
			{
				// The protocol is shown only through an IBaseSvodView; other views receive
				// nothing.
				if (view is IBaseSvodView)
				{
					((IBaseSvodView)view).ShowHtmlProtocol(html, "Протокол");
				}
			}).OnFailed((s, e) =>
			{
				Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении информации об узле дерева организация и бюджетов", e);
			}).Build(new ViewContext() { BGHandlerType = BGHandlerTypes.Async }, new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

			if (bg.IsReady)
			{
				bg.ExecuteOperation("Чтение информации...");
			}
		}

		/// <summary>
		/// Отображение истории организации в дереве организаций и бюджетов
		/// </summary>
		/// <param name="view">Представление</param>
		/// <param name="link_organization">Линк организации</param>
		/// <param name="title">Часть заголовка</param>
		[TaskAttribute("Svod.ShowBudgetTreeNodeHistory")]
		public static void ShowBudgetTreeNodeHistory(IView view, int link_organization, string title)
		{
			string html = null;

			var bg = BghBuilder.FromBackgroundCommand((bgHandler, out result, parameters) =>
			{
				result = null;

				// Loads the organization's full data set; the history is expected in the second
				// table.
				DataSet dsHistory = LoadDataModel2.GetDictOrganziationsFull(bgHandler, link_organization, new LoadDataContext2(view.OutcomeInfo.DataSource));

				if (dsHistory == null)
				{
					return false;
				}

				if (dsHistory.Tables.Count == 0)
				{
					return false;
				}

				// Only the second table is rendered. The mapping below names which columns appear
				// and gives their Russian headers.
				var dt = dsHistory.Tables[1]; // История

				html = SvodHtmlProtocol.GetHtmlProtocol(dt, new Dictionary<string, string>() 
                { 
                    {"NAME", "Наименование"},
                    {"ORGANIZATION_TYPE", "Тип организации"},
                    {"PPP", "ППП"},
					{"DATE", "Дата начала"},
					{"DATE2", "Дата окончания"},
					{"NPA", "НПА"},
                }, title).ToString();

				return true;
			}, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Async).OnCompleted((s, e) =>
			{
				if (view is IBaseSvodView)
				{
					((IBaseSvodView)view).ShowHtmlProtocol(html, "Протокол");
				}
			}).OnFailed((s, e) =>
			{
				Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении информации об узле дерева организация и бюджетов", e);
			}).Build(new ViewContext() { BGHandlerType = BGHandlerTypes.Async }, new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

			if (bg.IsReady)
			{
				bg.ExecuteOperation("Чтение информации...");
			}
		}

		/// <summary>
		/// Отображение реорганизаций организации в дереве организаций и бюджетов
		/// </summary>
		/// <param name="view">Представление</param>
		/// <param name="link_organization">Линк организации</param>
		/// <param name="title">Часть заголовка</param>
		[TaskAttribute("Svod.ShowBudgetTreeNodeReorganization")]
		public static void ShowBudgetTreeNodeReorganization(IView view, int link_organization, string title)
		{
			string html = null;

			var bg = BghBuilder.FromBackgroundCommand((bgHandler, out result, parameters) =>
			{
				result = null;

				// A null reorganization table makes the lambda return false, and no HTML is built.
				DataTable dt = LoadDataModel2.GetOrganizationReorganization(bgHandler, link_organization, new LoadDataContext2(view.OutcomeInfo.DataSource));

				if (dt == null)
				{
					return false;
				}

				// Each reorganization row shows the change type, the organization before and
				// after, the date and the legal act, under the caller's title.
				html = SvodHtmlProtocol.GetHtmlProtocol(dt, new Dictionary<string, string>() 
                { 
                    {"FORM", "Тип изменения"},
                    {"NAME1", "Организация до изменения"},
                    {"NAME2", "Организация после изменения"},
					{"DATE", "Дата реорганизации"},
					{"NPA", "НПА" },
                }, title).ToString();

				return true;
			}, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Async).OnCompleted((s, e) =>
			{
				if (view is IBaseSvodView)
				{
					((IBaseSvodView)view).ShowHtmlProtocol(html, "Протокол");
				}
			}).OnFailed((s, e) =>
			{
				Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при чтении информации об узле дерева организация и бюджетов", e);
			}).Build(new ViewContext() { BGHandlerType = BGHandlerTypes.Async }, new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

			if (bg.IsReady)
			{
				bg.ExecuteOperation("Чтение информации...");
			}
		}
		#endregion

		/// <summary>
		/// Scheduled task for creating notices. Its settings are configured through
		/// RemoteMessagingSettingsPresentable.
		/// </summary>
		[TaskSchedulerAttribute("Svod.Notice.Auto", "Создание уведомлений", "Создание уведомлений", new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettingsPresentable), true)]
		public static TaskState NoticeAuto(ICustomTaskSettings settings)
		{
			// One TaskState is created, returned to the scheduler, and updated by the completion
			// or failure callback.
			TaskState state = new TaskState();

			RemoteMessagingSettings sender = settings as RemoteMessagingSettings;

			// Settings of any other type end the task at once with FatalError and no work done.
			if (sender == null)
			{
				state.ResultType = TaskResultType.FatalError;
				return state;
			}

			// Builds a non-main data source from the messaging settings' connection, with a
			// placeholder Id from SvodConstants.GetFakeLink.
			DataSource ds = new DataSource()
			{
				Id = SvodConstants.GetFakeLink(),
				Connection = sender.ConnectionSettings,
				Name = "dataSource",
				ComplexId = null,
				IsMain = false
			};

			// The connection gets the decrypted password before the save call uses it.
			ds.Connection.Password = sender.DecryptedPassword;

			// Runs SaveNoticeAuto on the background handler. Completion and failure are mapped
			// onto the shared state by TaskCompleted and TaskFailed.
			BghBuilder.FromFunc<SvodSaveResult>(() => SaveDataModel.SaveNoticeAuto(null, ds)).OnCompleted((cs, res) =>
				TaskCompleted(cs, state)).OnFailed(ex => TaskFailed(ex, state)).Build().ExecuteOperation(null);
			return state;
		}

		/// <summary>
		/// Any complete state other than Ok is reported as FatalError, and Ok is reported as
		/// Success; ResultText is left untouched.
		/// </summary>
		private static void TaskCompleted(CompleteState completeState, TaskState taskState)
		{
			if (completeState != CompleteState.Ok)
			{
				taskState.ResultType = TaskResultType.FatalError;
			}
			else
			{
				taskState.ResultType = TaskResultType.Success;
			}
		}

		/// <summary>
		/// Copies the exception message into the result text and marks the run as FatalError.
		/// </summary>
		private static void TaskFailed(Exception error, TaskState taskState)
		{
			taskState.ResultText = error.Message;
			taskState.ResultType = TaskResultType.FatalError;
		}

		/// <summary>
		///  Метод для срабатывания на главном источнике данных при запуске приложения. Вывод сообщения пользователю, если версия клиента выходит за пределы допустимых.
		/// </summary>
		/// <param name="dataSources"></param>
		[TriggerAttribute(typeof(StartTrigger))]
		[TaskAttribute("CheckClientVersion", "Проверка версии клиента", "Проверка версии клиента", true)]
		public static void CheckClientVersion(IEnumerable<DataSource> dataSources)
		{
			// Runs only online and outside the web client, and only for data sources flagged
			// IsMain.
			if (!ApplicationState.IsOffline && !SvodApplication.IsWebClient)
			{
				foreach (var item in dataSources)
				{
					var ds = item;

					if (item.IsMain)
					{
						string msg = null;

						Core.Multithreading.IBackgroundHandler bgHandler = BghBuilder.FromBackgroundCommand((bgh, out result, prms) =>
						{
							// Reads the NEED_CLIENT_VERSION option as text, with an empty string
							// when it is absent, which disables the check.
							string versionVal = SvodOptionsModel.GetStringValue(
									LoadDataModel2.GetCalculatedOptionsValues(bgh, new List<string> { "NEED_CLIENT_VERSION" },
										new LoadDataContext2(ds)),
									"NEED_CLIENT_VERSION", string.Empty);

							Version minVersion = null;
							Version maxVersion = null;
							// The running application version must be a valid Version string, or
							// Version.Parse throws and the failure handler reports it.
							Version currVersion = Version.Parse(ApplicationContext.Current.ApplicationVersion);
							// The option holds either a minimum version alone, or a minimum and a
							// maximum separated by a space. Only the first two space-separated
							// parts are read.
							if (!string.IsNullOrEmpty(versionVal))
							{
								if (versionVal.Contains(" "))
								{
									Version.TryParse(versionVal.Split(' ')[0], out minVersion);
									Version.TryParse(versionVal.Split(' ')[1], out maxVersion);
								}
								else
								{
									Version.TryParse(versionVal, out minVersion);
								}
							}

							// Nothing is checked unless the minimum parsed. For "1.2 1.5", version
							// 1.1 gets the below-minimum message, 1.6 gets the range message, and
							// 1.3 gets none.
							if (minVersion != null)
							{
								if (currVersion < minVersion)
								{
									msg = string.Format("Версия комплекса меньше минимальной: {0}", minVersion.ToString());
								}
								else if (maxVersion != null && currVersion > maxVersion)
								{
									msg = string.Format("Версия комплекса должна быть в диапазоне от {0} до {1}", minVersion.ToString(), maxVersion.ToString());
								}
							}

							result = null;

							return true;
						}, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Sync).OnCompleted((s, e) =>
						{
							// The message is shown after the background work completes, and only
							// when a version rule was broken.
							if (!string.IsNullOrEmpty(msg))
							{
								ChooseBox.Show(msg, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
							}
						}).OnFailed((s, e) =>
						{
							Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
						}).Build(new ViewContext() { BGHandlerType = BGHandlerTypes.Sync }, new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

						// The check starts only if the handler reports ready; otherwise this
						// source is skipped without notice.
						if (bgHandler.IsReady)
						{
							bgHandler.ExecuteOperation("Проверка кэша...");
						}
					}
				}
			}
		}
	}
}
