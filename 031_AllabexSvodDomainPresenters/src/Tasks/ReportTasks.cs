/*
 * Static task handlers, each bound by its Task attribute to a task code, turn a macro invocation
 * into a UI action on one saved report form. Most handlers first parse the X_LINKSAVEDFORM
 * argument as an integer form id and do nothing when it is absent or not numeric. They then
 * usually pack the id, data source and form code (mostly with "SVOD_" removed) into a
 * SavedFormOpenInfo and pass it on to a presenter or to SavedFormTasks. Signing and 243n import
 * run their work through background handlers, whose completion callbacks show an HTML protocol and
 * whose failures go to SaveAndShowSvodError.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.DomainControllers.Presenters.BPMS;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Svod.DomainModels.EOD.P243;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.WCF.Common;
using Allabex.WinCrypto;
using Allabex.Svod.DomainModels.Tasks;
using IDocumentListView = Allabex.Meta.Views.IDocumentListView;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	/// <summary>
	/// Holds no state; every handler builds its own presenters, contexts and identifiers for each
	/// call.
	/// </summary>
	public static class ReportTasks
	{
		/// <summary>
		/// Открыть для редактирования форму
		/// </summary>
		[Task("Svod.Report.Edit")]
		public static void ReportEdit(MacroSequence macro, string code, DocumentLink link, DataSource dataSource)
		{
			int dataFormID;

			// Both checks are needed: the key must exist and its string value must parse,
			// otherwise the form is not opened.
			if (macro.Arguments.ContainsKey("X_LINKSAVEDFORM") &&
				int.TryParse(macro.TryGetStringArgument("X_LINKSAVEDFORM"), out dataFormID))
			{
				// A caller-supplied code wins; X_OBJCODE is used only when code is null or empty.
				if (string.IsNullOrEmpty(code) && macro.Arguments.ContainsKey("X_OBJCODE"))
					code = macro.TryGetStringArgument("X_OBJCODE");

				// Marking as read comes before opening, and any exception is swallowed so that a
				// missing task-list entry never blocks opening the form.
				try
				{
					var presenterTaskList = PresenterProvider.ResolvePresenter<BPMSTreeDocListPresenter>(macro.DataSource);
					presenterTaskList.MarkDocumentAsRead(presenterTaskList.GetView<IDocumentListView>(), code, new List<int> { dataFormID });
				}
				catch
				{
					// Если документа не существует, то отмечать ничего не нужно
				}

				// The prefix is stripped, so "SVOD_F1" becomes "F1"; a null code stays null
				// instead of throwing.
				var op = new SavedFormOpenInfo
				{
					SavedFormLink = dataFormID,
					DataSource = dataSource,
					FormCode = code != null ? code.Replace("SVOD_", "") : code
				};

				SavedFormTasks.OpenSavedForm(op);
			}
		}

		/// <summary>
		/// Проверить форму методом ВДК
		/// </summary>
		[Task("Svod.Report.VDK")]
		public static void ReportVDK(MacroSequence macro, string code, DocumentLink link, DataSource dataSource)
		{
			int dataFormID;

			if (macro.Arguments.ContainsKey("X_LINKSAVEDFORM") &&
				int.TryParse(macro.TryGetStringArgument("X_LINKSAVEDFORM"), out dataFormID))
			{
				// The check context holds exactly one form, built from the parsed id and the
				// prefix-stripped code.
				var objCheckKSContext = new SavedFormCheckKSContext
				{
					SavedForms = new List<SavedFormCheckKSInfo>
					{
						new SavedFormCheckKSInfo(new SavedFormOpenInfo
						{
							SavedFormLink = dataFormID,
							DataSource = dataSource,
							FormCode = code.Replace("SVOD_", "")
						})
					}
				};

				// CheckKs with DeferredCalculate off runs the check when the presenter opens, and
				// ShowAsHtml selects HTML output for the protocol.
				var identifier = new ReportCalculationsIdentifier()
				{
					DeferredCalculate = false,
					ActionType = ActionType.CheckKs,
					CheckKSContext = objCheckKSContext,
					Debug = false,
					ShowAsHtml = true
				};

				// With one form in the list the tab title is "Протокол " plus its code, e.g.
				// "Протокол F1"; the generic "Протокол проверки" is used only for a null or
				// multi-form list.
				var presenter = DomainProvider.ResolvePresenter<SavedFormCheckKSPresenter>(dataSource,
					"SAVED_FORM_CHECK_KS", identifier,
					new FrameContext(FrameType.Document) { FrameInfo = new FrameInfo { Icon = ResourceProvider.LoadIconFromImage("document"), Text = objCheckKSContext.SavedForms != null && objCheckKSContext.SavedForms.Count == 1 ? string.Format("Протокол {0}", ((SavedFormOpenInfo)objCheckKSContext.SavedForms[0]).FormCode) : "Протокол проверки" } });

				presenter.BeginOpen();

			}
		}

		/// <summary>
		/// Подписать выбранные формы
		/// </summary>
		[Task("Svod.Report.EDS")]
		public static void ReportEDS(MacroSequence macro, string code, DocumentLink link, DataSource dataSource, IBackgroundHandler bgHandler)
		{
			int dataFormID;


			if (macro.Arguments.ContainsKey("X_LINKSAVEDFORM") &&
				int.TryParse(macro.TryGetStringArgument("X_LINKSAVEDFORM"), out dataFormID))
			{
				// A fresh task-list presenter is resolved with an empty identifier; its model and
				// view drive the signing below.
				var presenterTaskList = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(dataSource, new ReportTaskListIdentifier(), null);

				// This is the presenter the macro came from, reloaded at the end so its list shows
				// the new signature state.
				var presenter = PresenterProvider.ResolvePresenter(macro.PresenterType, macro.DataSource, macro.EntityID.Value);

				var model = presenterTaskList.SimpleModel;

				// The model is built synchronously on the caller's handler before the background
				// step reads it.
				model.Build(bgHandler);

				presenterTaskList.View.OutcomeInfo = model;

				// Unlike the other handlers, the form code is passed here as received, without
				// removing "SVOD_".
				var signContext = new EdsSavedFormSignContext
				{
					SavedForms = new List<SavedFormPrintInfo>
					                {
						                new SavedFormPrintInfo(
							                new SavedFormOpenInfo
							                {
												SavedFormLink = dataFormID,
												DataSource = dataSource,
												FormCode = code
							                })
					                }
				};

				// Only context preparation runs in the background; the actual signing happens in
				// the completion callback.
				var bgHandlerLocal = BghBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] p) =>
					{
						// Fills signContext in place; the same object is later read by
						// OnCompleted, so no value is returned through result.
						model.FillSignContext(s, signContext);
						result = null;
						return true;
					}, Guid.NewGuid())
					.BGHandlerType(BGHandlerTypes.Cancellable)
					.OnCompleted((s2, e2) =>
					{
						try
						{
							// A non-empty ErrorProtocol from preparation stops the flow: the
							// protocol is shown and nothing is signed or saved.
							if (!string.IsNullOrEmpty(signContext.ErrorProtocol))
							{
								presenterTaskList.View.ShowHtmlProtocol(signContext.ErrorProtocol);
								return;
							}
							// Order matters: the objects are signed, then the data, and only then
							// is the signature saved and its result message shown.
							presenterTaskList.SignObjects(signContext);

							model.SignData(bgHandler, signContext);
							var result = model.SaveEds(bgHandler, signContext);
							presenterTaskList.View.ShowHtmlProtocol(result.OutputMessage);
							// Refreshes the originating document list using the outcome info
							// carried by the macro.
							presenter.BeginReloadOutcome((Allabex.Core.Views.Objects.BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo);
						}
						catch (Exception ex)
						{
							Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при подписи отчетов", ex);
						}
					})
					.OnFailed((s3, e3) =>
					{
						// Reached when the background preparation fails, as opposed to errors in
						// the signing steps caught above.
						Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при подготовке к подписи", e3);
					}).Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));


				// The operation starts only if the built handler reports ready; otherwise the
				// method returns without signing.
				if (bgHandlerLocal.IsReady)
				{
					bgHandlerLocal.ExecuteOperation("Подпись отчета");
				}
				
			}
		}

		/// <summary>
		/// Открыть заполнение новой ручной формы
		/// </summary>
		[Task("Svod.Report.New")]
		public static void ReportNew(MacroSequence macro, string code, DocumentLink link, DataSource dataSource)
		{
			// Does not check X_LINKSAVEDFORM; a new form is opened from the code alone, e.g.
			// "SVOD_F1" gives title "Форма: F1".
			var text = code.Replace("SVOD_", "");
			var vcontext = new FrameContext(FrameType.Document)
			                {
			                	FrameInfo =
			                		new FrameInfo
			                			{
			                				Text = string.Format("Форма: {0}", text)
			                			}
			                };

			var identifier = new ReportIdentifier { ObjectCode = text };

			// The stripped code serves as both the report object code and the view state's form
			// code.
			SavedFormTasks.OpenSavedFormInternal(dataSource, identifier, vcontext,
			                                     new ReportViewState { FormCode = text });
		}

		/// <summary>
		/// Открыть заполнение новой ручной формы для БПМС
		/// </summary>
		[Task("BPMS.Report.New")]
		public static void BPMSNewDoc(MacroSequence macro, DataSource dataSource)
		{
			// Takes the code from X_OBJCODE as is, without prefix stripping; a missing argument
			// leaves the text as returned by TryGetStringArgument.
			var text = macro.TryGetStringArgument("X_OBJCODE");
			var vcontext = new FrameContext(FrameType.Document)
			               {
			               	FrameInfo =
			               		new FrameInfo
			               			{
			               				Text = string.Format("Форма: {0}", text)
			               			}
			               };

			var identifier = new ReportIdentifier { ObjectCode = text };

			SavedFormTasks.OpenSavedFormInternal(dataSource, identifier, vcontext,
			                                     new ReportViewState { FormCode = text });
		}


		/// <summary>
		/// Открыть форму для загрузки (выгрузки) формы 243-н
		/// </summary>
		[Task("Svod.243n.Import")]
		public static void ImportReport243n(MacroSequence macro, string code, DocumentLink link, DataSource dataSource)
		{
			int dataFormID;


			if (macro.Arguments.ContainsKey("X_LINKSAVEDFORM") &&
				int.TryParse(macro.TryGetStringArgument("X_LINKSAVEDFORM"), out dataFormID))
			{
				// Shared between the background lambda, which overwrites it at each stage, and
				// OnCompleted, which shows whatever value it last received.
				string protocol = "";

				var savedForm = new SavedFormOpenInfo
				{
					SavedFormLink = dataFormID,
					DataSource = dataSource,
					FormCode = code.Replace("SVOD_", "")
				};

				// The P243 model is resolved from the same data source used in the open info.
				var m_model = SimpleModelProvider.ResolveModel<P243Model>(savedForm.DataSource);

				var presenter = PresenterProvider.ResolvePresenter<BPMSTreeDocListPresenter>(macro.DataSource);

				presenter.BeginBackgroundCommandOutcome(macro.DocumentOutcomeInfo, "Загрузка данных...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
				{
					result = null;
					// Non-zero Result from the parameter query ends the import early, and its
					// Protocol becomes the message shown.
					var info = m_model.GetParameters(bgHandler, savedForm.DataSource, 0, savedForm.SavedFormLink);

					if (info.Result != 0)
					{
						// существует
						protocol = info.Protocol;
						return true;
					}

					// Placeholder message that stays only if the data fetch below throws before
					// setting its own protocol.
					protocol = "Операция не выполнена";
					info = m_model.GetData243Sync(bgHandler, info, savedForm.DataSource);

					protocol = info.Protocol;

					// A non-zero fetch result stops before saving; the fetch protocol is what the
					// user sees.
					if (info.Result != 0)
					{
						return true;
					}

					// An empty data table is treated as nothing to import, so saving is skipped.
					if (info.Data.Rows.Count == 0)
					{
						return true;
					}

					// Only here does a successful fetch with rows get saved, and the save protocol
					// replaces the fetch protocol.
					var saveResult = m_model.SaveData243(bgHandler, info, savedForm);
					protocol = saveResult.Protocol;

					// The lambda always returns true; outcomes are reported through protocol
					// rather than the return value.
					return true;
				}, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.DoAndCancel).OnCompleted((s2, e2) =>
				{
					try
					{
						// An empty protocol means no window is shown; any exception while showing
						// it is reported instead.
						if (!string.IsNullOrEmpty(protocol))
						{
							presenter.GetView<IDocumentListView>().ShowProtocol("Протокол загрузки данных", new HtmlResult(protocol));
						}
					}
					catch (Exception ex)
					{
						Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке отчетов", ex);
					}
				}).OnFailed((s3, e3) =>
				{
					Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке к подписи", e3);
				}));
			}
		}

		/// <summary>
		/// Открыть форму для загрузки (выгрузки) формы 243-н
		/// </summary>
		[Task("Svod.243n.Export")]
		public static void ExportReport243n(MacroSequence macro, string code, DocumentLink link, DataSource dataSource)
		{
			int dataFormID;

			if (macro.Arguments.ContainsKey("X_LINKSAVEDFORM") &&
				int.TryParse(macro.TryGetStringArgument("X_LINKSAVEDFORM"), out dataFormID))
			{
				var savedForm = new SavedFormOpenInfo
				{
					SavedFormLink = dataFormID,
					DataSource = dataSource,
					FormCode = code.Replace("SVOD_", "")
				};

				// Each export gets a new Guid, so repeated exports of the same form produce
				// distinct identifiers.
				var identifier = new SavedFormsDictionaryIdentifier
				{
					Guid = Guid.NewGuid(),
					SavedForms = new List<SavedFormOpenInfo> { savedForm }
				};

				// The export dialog opens as a popup frame, not a document tab.
				var presenter = DomainProvider.ResolvePresenter<SavedFormExportPresenter>(dataSource, identifier,
					new FrameContext(FrameType.Popup)
						{
							FrameInfo = new FrameInfo
								{
									Text = "Экспорт отчетов",
									Icon = ResourceProvider.LoadIconFromImage("export")
								}
						}
					);
				

				presenter.BeginOpen();
				
			}

		}

		/// <summary>
		/// Открыть протокол, безусловно
		/// </summary>
		[Task("Svod.Report.ProtocolKS")]
		public static void ProtocolKS(MacroSequence macro, string code, DocumentLink link, DataSource dataSource)
		{
			int dataFormID;

			if (macro.Arguments.ContainsKey("X_LINKSAVEDFORM") &&
				int.TryParse(macro.TryGetStringArgument("X_LINKSAVEDFORM"), out dataFormID))
			{
				// When X_VDKSERRORCOUNT is present and non-empty, the stored protocol is opened
				// and no new check runs.
				var errorCount = macro.TryGetStringArgument("X_VDKSERRORCOUNT");
				if (!string.IsNullOrEmpty(errorCount))
				{
					// The first argument passed to OpenVDKSProtocol is null.
					SavedFormTasks.OpenVDKSProtocol(null, new SavedFormOpenInfo
					{
						SavedFormLink = dataFormID,
						DataSource = dataSource,
						FormCode = code.Replace("SVOD_", "")
					});
					return;
				}
				// Without an error count, the handler falls back to running the same single-form
				// check as ReportVDK, with the same title rule.
				var objCheckKSContext = new SavedFormCheckKSContext
				{
					SavedForms = new List<SavedFormCheckKSInfo>
					{
						new SavedFormCheckKSInfo(new SavedFormOpenInfo
						{
							SavedFormLink = dataFormID,
							DataSource = dataSource,
							FormCode = code.Replace("SVOD_", "")
						})
					}
				};

				var identifier = new ReportCalculationsIdentifier()
				{
					DeferredCalculate = false,
					ActionType = ActionType.CheckKs,
					CheckKSContext = objCheckKSContext,
					Debug = false,
					ShowAsHtml = true
				};

				var presenter = DomainProvider.ResolvePresenter<SavedFormCheckKSPresenter>(dataSource,
					"SAVED_FORM_CHECK_KS", identifier,
					new FrameContext(FrameType.Document) { FrameInfo = new FrameInfo { Icon = ResourceProvider.LoadIconFromImage("document"), Text = objCheckKSContext.SavedForms != null && objCheckKSContext.SavedForms.Count == 1 ? string.Format("Протокол {0}", ((SavedFormOpenInfo)objCheckKSContext.SavedForms[0]).FormCode) : "Протокол проверки" } });

				presenter.BeginOpen();

			}
		}
	}
}
