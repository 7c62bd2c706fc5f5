using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Addins;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.ReportGenerator;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.AddinManager;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public partial class ReportTaskListPresenterTemplate<TView, TModel>
		: BaseDictionaryPresenterTemplate<TView, TModel>
		where TView : IReportTaskListView
		where TModel : IReportTaskListModel
	{
		/// <summary>
		/// Maps button or command codes to task names; SET_STATUSES and BUTTOM_BPMS_RUN_PLT both
		/// map to the same send-route task.
		/// </summary>
		public static readonly Dictionary<string, string> BPMSTasks = 
			new Dictionary<string, string>
			{
				{ "BUTTOM_BPMS_RUN_PLT", "Meta.BPMS.SendRoute" },
				{ "SUBBUTTON_BPMS_SHOW_PLT", "Meta.BPMS.DocumentRouterShow" },
				{ "SUBBUTTON_BPMS_HISTORY_PLT", "Meta.BPMS.DocumentRouteHistory" },
				{ "SUBBUTTON_BPMS_CTRL_CHG_PLT", "Meta.BPMS.ChangeExecuterWithCheck" },
				{ "SET_STATUSES", "Meta.BPMS.SendRoute" }
			};

		public ReportTaskListPresenterTemplate()
		{
		}

		private void PrintReports(List<SavedFormOpenInfo> savedForms)
		{
			// Quick pre-check before any background work: with no created report (positive
			// SavedFormLink) there is nothing to print, so the user is warned and no command
			// starts. Null entries are skipped here.
			if (savedForms.Where(sf => sf != null && sf.SavedFormLink > 0).ToList().Count == 0)
			{
				ChooseBox.Show(
					"Печать невозможна для несозданных отчетов" + 
					ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
					"Внимание", ChooseBoxButtons.OK, 
					ChooseIcons.Warning);
				return;
			}

			List<SavedFormOpenInfo> printForms = null;
			this.BeginBackgroundCommand("Печать отчетов...",
				BghInViewContextBuilder.FromAction(() =>
				{
					// Access flags IsRead and IsPrint are filled on the background thread, so the
					// filter after this call must run after it; before filling, the flags cannot
					// be relied on.
					this.SimpleModel.FillSavedForms(savedForms);
					printForms = savedForms
						.Where(sf => sf.SavedFormLink > 0 && sf.IsRead && sf.IsPrint).ToList();
				}).OnCompleted((s2, e2) =>
				{
					// printForms stays null if the action did not reach the assignment, so both
					// null and empty lead to the missing-rights warning.
					if (printForms != null && printForms.Any())
					{
						OnValuesSelecting(new SelectingViewEventArgs(
							"PRINT_REPORTS", printForms));
					}
					else
					{
						ChooseBox.Show("Нет прав на печать форм",
							"Внимание", ChooseBoxButtons.OK,
							ChooseIcons.Warning);
					}
				}).OnFailed((s3, e3) =>
				{
					Tasks.SaveAndShowSvodError("Ошибка при печати отчетов", e3);
				}), null);
		}

		private void PreviewReports(List<SavedFormOpenInfo> savedForms)
		{
			// Unlike PrintReports, a null entry in the list throws here.
			if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
			{
				ChooseBox.Show(
					"Предварительный просмотр невозможен для несозданных отчетов" +
					ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
					"Внимание", ChooseBoxButtons.OK,
					ChooseIcons.Warning);
				return;
			}

			List<SavedFormOpenInfo> printForms = null;
			this.BeginBackgroundCommand("Предварительный просмотр...",
				BghInViewContextBuilder.FromAction(() =>
				{
					this.SimpleModel.FillSavedForms(savedForms);
					printForms = savedForms
						.Where(sf => sf.SavedFormLink > 0 && sf.IsRead && sf.IsPrint).ToList();
				}).OnCompleted((s2, e2) =>
				{
					if (printForms != null && printForms.Any())
					{
						OnValuesSelecting(new SelectingViewEventArgs(
							"PREVIEW_REPORTS", printForms));
					}
					else
					{
						ChooseBox.Show("Нет прав на предварительный просмотр",
							"Внимание", ChooseBoxButtons.OK,
							ChooseIcons.Warning);
					}
				}).OnFailed((s3, e3) =>
				{
					Tasks.SaveAndShowSvodError("Ошибка в предварительном просмотре", e3);
				}), null);
		}

		/// <summary>
		/// No check for created reports runs before this command; the filter keeps only entries the
		/// user may read and print, whatever their SavedFormLink.
		/// </summary>
		private void SendToEarc(List<SavedFormOpenInfo> savedForms)
		{
			List<SavedFormOpenInfo> printForms = null;
			this.BeginBackgroundCommand("Отправка отчетов в архив...",
				BghInViewContextBuilder.FromAction(() =>
				{
					this.SimpleModel.FillSavedForms(savedForms);
					printForms = savedForms
						.Where(sf => sf.IsRead && sf.IsPrint).ToList();
				}).OnCompleted((s2, e2) =>
				{
					if (printForms != null && printForms.Any())
					{
						OnValuesSelecting(new SelectingViewEventArgs(
							"SEND_TO_EARC", printForms));
					}
					else
					{
						ChooseBox.Show("Нет прав на отправку отчетов в архив",
							"Внимание", ChooseBoxButtons.OK,
							ChooseIcons.Warning);
					}
				}).OnFailed((s3, e3) =>
				{
					Tasks.SaveAndShowSvodError("Ошибка при отправке отчетов в архив", e3);
				}), null);
		}

		private void TryOpenEArchiveLink(
			SavedFormOpenInfo savedForm)
		{
			// Does nothing when no ecards extension is active or it gives no data source.
			var ecards = PlatformAddinManager.GetActiveExtensions<IEcardsExtension>().FirstOrDefault();
			if (ecards != null)
			{
				DataSource ds = ecards.GetDataSource();
				if (ds != null)
				{
					var link = this.SimpleModel.GetSavedFormRow(savedForm)[
						"R_SAVED_FORM_EARCHIVE_LINK"].ToString();
					// A row without an archive link opens nothing.
					if (link.IsDBNullOrEmpty()) { return; }
					var linkStr = new LinkString(link);
					// One link string can hold several cards; each is opened with its own task
					// call, using the same data source.
					foreach (string l in linkStr.Ecards)
					{
						var parameter = new Dictionary<string, object>
						{
							{"link", new DocumentLink(l) },
							{"datasource", ds}
						};
						TaskProvider.Tasks["Meta.FileArchive.EcardOpen"].Execute(
							parameter);
					}
				}
			}
		}

		/// <summary>
		/// The name of the data file of the report of the task <paramref name="taskLink"/> in the data
		/// source <paramref name="dataSourceId"/> when the report keeps none of its own.
		/// </summary>
		private string GetObjectName(int taskLink, int dataSourceId)
		{
			throw new System.NotSupportedException("The name of a report's data file made from its task and data source is shown in no part");
		}

		/// <summary>
		/// The title of the list's frame (the caption of its message boxes).
		/// </summary>
		private string ViewTitle
		{
			get { return ViewContext is FrameContext frameContext && frameContext.FrameInfo != null ? frameContext.FrameInfo.Text : null; }
		}

		/// <summary>
		/// Whether the versions of the reports <paramref name="savedForms"/> that are not active are to be deleted
		/// after their signatures were removed.
		/// </summary>
		private bool CheckForDeleteNotActive(List<SavedFormOpenInfo> savedForms)
		{
			throw new System.NotSupportedException("When the versions that are not active are deleted after an unsigning is shown in no part");
		}

		/// <summary>
		/// Loads the list anew (after its reports were deleted or their statuses changed).
		/// </summary>
		private void BeginLoading()
		{
			BeginReload();
		}

		/// <summary>
		/// Opens the editor of the statuses of the reports of <paramref name="args"/> (the statuses to move
		/// to are in its TRANSFER_VARIANTS, the user's account in CURRENT_ACCOUNT).
		/// </summary>
		private void OnTreeEdit(SavedFormsOperationEventArgs args)
		{
			throw new System.NotSupportedException("The editor of the statuses of reports is shown in no part");
		}

		/// <summary>
		/// Brings the data of the reports <paramref name="docs"/> changed on the server to the client.
		/// </summary>
		private void DownloadChangedData(List<SavedFormOpenInfo> docs, bool value)
		{
			throw new System.NotSupportedException("The download of the changed data of reports is shown in no part");
		}

		/// <summary>
		/// Adds to the messages of the reports that could not be processed the text of their status and the
		/// status to move them to.
		/// </summary>
		private void AddInfoForMessages(List<Err> messages, string statusText, string transferText)
		{
			throw new System.NotSupportedException("The additions to the protocol messages of reports are shown in no part");
		}

		/// <summary>
		/// Opens the batch export of the reports for the one period the list shows; with none or several
		/// periods asks to choose one.
		/// </summary>
		private void OnBatchExport()
		{
			var outcomeIdentifier = SimpleModel.OutcomeIdentifier;
			if (outcomeIdentifier != null && outcomeIdentifier.Periods != null && outcomeIdentifier.Periods.Count == 1)
			{
				var viewState = new SavedFormBatchExportViewState
				{
					BudgetHierarchyLinks = new SerializableDictionary<int, List<int?>>(),
					FormLinks = new List<int>()
				};
				var identifier = new SavedFormBatchExportIdentifier
				{
					Period = outcomeIdentifier.Periods[0]
				};
				this.ResolveSimplePresenter<SavedFormBatchExportPresenter>(identifier, new FrameContext(FrameType.Child)).BeginOpen(viewState);
				return;
			}
			ChooseBox.Show("Выберите один период", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
		}
	}
}
