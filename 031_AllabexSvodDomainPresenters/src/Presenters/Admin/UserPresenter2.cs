/*
 * Presents the editor for one user or user group. The view raises requests as operation codes, and
 * each code is routed to a loader. The loader fills a table on the shared model inside a
 * background command, then answers the view through AfterBackgroundOperation when the command ends
 * normally. Several loaders keep their table once loaded and answer at once on a repeat request.
 * AddDataHandlers wires each loaded model table to the view's save button; it runs again after
 * loads, on open and after reload, and is undone before reload and on unsubscribe. Picks from
 * selection dialogs return through OnValuesSelected and are merged into model tables without
 * duplicates, and a save triggers reloads of the open user lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using SvodTasks = Allabex.Svod.DomainModels.Tasks.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
	/// <summary>
	/// SimpleModel is the state every handler reads and changes. The work runs inside the
	/// background command lambdas, and the view is updated from the OnCompleted callbacks. Local
	/// variables captured by both lambdas carry results from the first to the second.
	/// </summary>
	public class UserPresenter2 : BaseSvodSimplePresenter<IUserView2, UserModel2>
	{
		/// <summary>
		/// Maps the relation ID of a selection request to the presenter that shows the pick list.
		/// User and group lists open UserAdmPresenter in a dialog with a caption. The budget
		/// hierarchy opens at today's version with its versions listed. Any other ID falls through
		/// to BaseDictionaryPresenter keyed by that same ID, so a plain dictionary relation needs
		/// no case of its own.
		/// </summary>
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
		{
			switch (selectingViewEventArgs.RelationID)
			{
				case "SVOD_USER_LIST":
                    return new SelectablePresenterKey(typeof (UserAdmPresenter), "SVOD_USER_LIST", selectingViewEventArgs.OutcomeIdentifier, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog) { FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Пользователи" } });
				case "SVOD_USER_GROUP_LIST":
                    return new SelectablePresenterKey(typeof (UserAdmPresenter), "SVOD_USER_GROUP_LIST", selectingViewEventArgs.OutcomeIdentifier, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog) { FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Группы пользователей" } });
				// SUB_GROUPS has no list of its own: it opens the same group list, under the same
				// relation ID, as SVOD_USER_GROUP_LIST.
				case "SUB_GROUPS":
                    return new SelectablePresenterKey(typeof (UserAdmPresenter), "SVOD_USER_GROUP_LIST", selectingViewEventArgs.OutcomeIdentifier, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog) { FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Группы пользователей" } });
				case "DICTIONARY_EDS_LEVEL":
					return new SelectablePresenterKey(typeof(DictionaryEdsPresenter));
				case "BUDGET_HIERARCHY":
                    // Version is DateTime.Today at the moment of the call, so the hierarchy shown
                    // depends on the day the dialog is opened.
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY", new BudgetHierarchyIdentifier { Version = DateTime.Today, ShowVersions = true }, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog));
				default:
					return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewEventArgs.RelationID);
			}
		}

		/// <summary>
		/// The two view-specific handlers are added after the base subscriptions. C# events invoke
		/// a handler once per subscription, so each += here must be matched by the -= in
		/// UnsubscribeFromViewEvents, or a handler would run twice after reopening.
		/// </summary>
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			this.View.BackgroundOperation += OnBackgroundOperation;
			this.View.OpenHierarchyRights += this.View_OpenHierarchyRights;
		}

		public override void UnsubscribeFromViewEvents()
		{
			// Save-button handlers on the model tables are detached first, then the view events,
			// and the base class last, the reverse of the subscribe order.
			RemoveDataHandlers();
			this.View.BackgroundOperation -= OnBackgroundOperation;
			this.View.OpenHierarchyRights -= this.View_OpenHierarchyRights;
			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// Dispatches a view request by its operation code, compared in lowercase, so the view may
		/// send codes in any case; codes not listed are ignored. The loaders pass the same args
		/// back to View.AfterBackgroundOperation, so the view receives its own operation code with
		/// the answer.
		/// </summary>
		private void OnBackgroundOperation(IUserView2 sender, ObjectGroupOperationEventArgs args)
		{
			switch (args.OperationCode.ToLowerInvariant())
			{
				case "load_user_files": LoadUserFiles(args); break;
				case "attach_user_files": TryAttachFiles(args); break;
				case "save_files_to_disk": TrySaveFilesToDisk(args); break;
				case "save_files_changes": SaveFilesChanges(); break;

				case "load_task_statuses_rights": LoadStatusesAccess(args); break;
				case "load_dictionary_rights": LoadDictionaryRights(args); break;
                case "load_bpms_divisions": LoadBpmsDivisionsRights(args); break;

				#region Общие операции
				case "open_navigator_access":
					// The object access editor opens only when the login description has a
					// non-empty UID column. UID is taken as the user ID, ObjCode is empty and the
					// mode is per-user object, with the login as the caption name.
					if (this.SimpleModel.LoginDescription.Table.Columns.Contains("UID") && !Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(this.SimpleModel.LoginDescription["UID"]))
						this.ResolveSimplePresenter<ObjAccessPresenter>(new ObjAccessIdentifier { User = Convert.ToInt32(this.SimpleModel.LoginDescription["UID"]), ObjCode = string.Empty, Mode = SettingMode.UserObject, Name = this.SimpleModel.Login }, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog)).BeginOpen();
					break;
				case "try_open_system_journal":
					// With no LogLink there is no history to show, so a message box replaces the
					// view callback.
					if (this.SimpleModel.LogLink != null)
						this.View.AfterBackgroundOperation(args);
					else
						ChooseBox.Show("Для данного пользователя нет истории активности", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
					break;
				case "accept_request":
					// Only a positive RequestLink means the editor holds a pending request; for
					// zero or below, the code does nothing. The ModifyAction is set before
					// BeginSave so that the save carries the accept or reject choice.
					if (this.SimpleModel.OutcomeIdentifier.RequestLink > 0)
					{
						this.SimpleModel.CurrentModifyAction = ModifyAction.Accept;
						this.BeginSave();
					}
					break;
				case "reject_request":
					if (this.SimpleModel.OutcomeIdentifier.RequestLink > 0)
					{
						this.SimpleModel.CurrentModifyAction = ModifyAction.Reject;
						this.BeginSave();
					}
					break;
				case "set_admin_role":
					this.SetAdminRole(args);
					break;
				#endregion

				#region Операции с правами доступа
				case "load_budget_tree":
					this.LoadBudgetTree(args);
					break;
				case "load_budget_tree_access":
					this.LoadBudgetTreeAccess(args);
					break;
				case "load_budget_tree_access_actual":
					this.LoadBudgetTreeActualAccess(args);
					break;
				case "load_budget_tree_access_period":
					this.LoadBudgetTreeAccessPeriod(args);
					break;
				case "load_form_access":
				// Both codes share one handler. LoadFormAccess tells them apart by whether
				// ObjectLinks holds a budget and organization pair.
				case "load_form_access_for_organization":
					this.LoadFormAccess(args);
					break;
				case "change_of_rights_to_tables":
					this.ChangeRightsToTables(args);
					break;
				case "change_of_rights_to_columns":
					this.ChangeRightsToColumns(args);
					break;
				#endregion
			}
		}

		/// <summary>
		/// Files is loaded once: a non-null table counts as cached, and the view is answered
		/// synchronously with no background command. Otherwise the model fills Files in the
		/// background, and the view is called only when the command ends normally; failures are
		/// logged and shown with a file-list message.
		/// </summary>
		private void LoadUserFiles(ObjectGroupOperationEventArgs args)
		{
			if (this.SimpleModel.Files != null)
			{
				this.View.AfterBackgroundOperation(args);
				return;
			}

			this.BeginBackgroundCommand("Загрузка списка файлов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				this.SimpleModel.LoadUserFiles(s);
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
					this.View.AfterBackgroundOperation(args);
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError("Ошибка при загрузке списка файлов", e3)));
		}

        /// <summary>
        /// A null or empty path list does nothing. Each path becomes a value keyed by a link from
        /// SvodConstants.GetFakeLink, so the model gets an identifier for every new file before it
        /// is saved. The save result is checked on completion so that a server error reaches the
        /// view's save-result handler.
        /// </summary>
        private void TryAttachFiles(ObjectGroupOperationEventArgs args)
        {
            if (args.ObjectCodes == null || args.ObjectCodes.Count == 0)
                return;
            //генерируем временные ссылки на файлы
            SvodSaveResult saveResult = null;
            var filePathes = args.ObjectCodes.ToDictionary(f => SvodConstants.GetFakeLink(), f => f);
            this.BeginBackgroundCommand("Сохранение файлов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
            {
                result = null;
                saveResult = this.SimpleModel.AttachFilesAndSaveUser(s, filePathes);
                return true;
            }).OnProgress(OnProgress).OnCompleted((s3, e3) =>
            {
                if (e3 == CompleteState.Normal)
                {
                    this.View.AfterBackgroundOperation(args);
                    // A nonzero ErrorID goes to the view's save-result handler after the refresh;
                    // with ErrorID 0 only the refresh happens.
                    if (saveResult != null && saveResult.ErrorID != 0)
                    {
                        (this.View as IDataActualizationView).OnOutcomeSaved(saveResult);
                    }
                }
            }).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError("Ошибка при прикреплении файлов к отчету", e3)));
        }

		/// <summary>
		/// Additional["files"] must hold a List&lt;LoadFileDescription&gt;. For each description,
		/// the Files row with the same LINK_FILE is turned into load arguments, together with the
		/// user link, the output stream and the target path. All arguments are then handed to
		/// BaseSvodPresenterUtils.LoadFile in one call. Files must already be loaded and hold each
		/// requested link, because the first matching row is taken by index.
		/// </summary>
		private void TrySaveFilesToDisk(ObjectGroupOperationEventArgs args)
		{
			var loadDescriptions = (List<LoadFileDescription>)args.Additional["files"];
			var loadArgs = new List<SvodLoadFileArguments>();
			foreach (var description in loadDescriptions)
			{
				// For FileLink 42 the filter reads [LINK_FILE] = 42; the link is inserted
				// unquoted, so it must be numeric.
				var testRow = this.SimpleModel.Files.Select(string.Format("[{0}] = {1}", "LINK_FILE", description.FileLink))[0];
				loadArgs.Add(this.SimpleModel.GetFileLoadArguments(this.SimpleModel.OutcomeIdentifier.UserLink, testRow, description.OutputStream, description.PathToSave));
			}
			BaseSvodPresenterUtils.LoadFile(this, this.View, loadArgs);
		}

		/// <summary>
		/// Only deletions are written. GetChanges returns null when Files has no pending edits, and
		/// then nothing runs. Each deleted row becomes a tabFiles row in a data set built from the
		/// save schema, carrying the original LINK_FILE, the user link and DEL = 1. The save uses a
		/// safe session.
		/// </summary>
		private void SaveFilesChanges()
		{
			var changes = this.SimpleModel.Files.GetChanges();
			if (changes == null)
				return;
			SvodSaveResult saveResult = null;
			this.BeginBackgroundCommand("Сохранение файлов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				DataSet saveSet = this.SimpleModel.Settings.SaveSchema.CreateSaveDataSet();
				DataTable modifyFiles = saveSet.Tables["tabFiles"];
				foreach (DataRow row in changes.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
					{
						DataRow modifyRow = modifyFiles.NewRow();
						// The current version of a deleted DataRow throws on access, so the
						// Original version supplies the file link.
						modifyRow["LINK_FILE"] = row["LINK_FILE", DataRowVersion.Original];
						modifyRow["LINK_USER"] = this.SimpleModel.OutcomeIdentifier.UserLink;
						modifyRow["DEL"] = 1;
						modifyFiles.Rows.Add(modifyRow);
					}
				}
				saveResult = SaveDataModel.SaveEntity(s, this.DataSource, saveSet, this.SimpleModel.Settings.SaveSchema, isUseSafeSession: true);
				// On success the deletions are committed to Files; on a server error they are
				// rolled back. Either way the table has no pending changes afterwards, and
				// GetChanges returns null until the next edit.
				if (saveResult.ErrorID == 0)
					this.SimpleModel.Files.AcceptChanges();
				else
					this.SimpleModel.Files.RejectChanges();
				return true;
			}).OnCompleted((s2, e2) =>
			{
				// This callback does not look at the completion state. It reports a failing save
				// result, then sends the view load_user_files with fresh args, so the file list is
				// redisplayed after every save.
				if (saveResult != null && saveResult.ErrorID != 0)
				{
					(this.View as IDataActualizationView).OnOutcomeSaved(saveResult);
				}
				this.View.AfterBackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "load_user_files" });
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError("Ошибка при сохранении списка файлов", e3)));
		}

		/// <summary>
		/// When FormAccess is loaded and no links are given, the view is answered directly.
		/// Otherwise the background step loads the whole table if it is missing. When ObjectLinks
		/// holds exactly two values, read as budget link and organization link, it also loads that
		/// pair's rows unless FormAccess already has a row with both. For example, links [5, 12]
		/// are checked with LINK_BUDGET=5 and LINK_ORGANIZATION=12. Lists of any other length
		/// trigger only the base load.
		/// </summary>
		private void LoadFormAccess(ObjectGroupOperationEventArgs args)
		{
			if (this.SimpleModel.FormAccess != null)
			{
				if (args.ObjectLinks == null || args.ObjectLinks.Count == 0)
				{
					this.View.AfterBackgroundOperation(args);
					return;
				}
			}
			// The view's change flag is read before loading. Afterwards the edit state is reset to
			// false only if the user had no unsaved edits, so existing edits keep the view in edit
			// state.
			var hasChanges = this.View.HaveChanges;
			this.BeginBackgroundCommand("Загрузка прав на формы...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				if (this.SimpleModel.FormAccess == null)
					this.SimpleModel.LoadFormAccess(s);
				if (args.ObjectLinks != null && args.ObjectLinks.Count == 2)
				{
					var budgetLink = args.ObjectLinks[0];
					var orgLink = args.ObjectLinks[1];
					if (this.SimpleModel.FormAccess.Select(string.Format("{0}={1} and {2}={3}", "LINK_BUDGET", budgetLink, "LINK_ORGANIZATION", orgLink)).Length == 0)
						this.SimpleModel.LoadFormAccess(s, args.ObjectLinks[0], args.ObjectLinks[1]);
				}
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
				{
					// Handlers are attached after the load, so a FormAccess table that was null
					// before now gets its save-button handler.
					this.AddDataHandlers();
					if (!hasChanges)
						(this.View as IBaseSvodView).SetEditState(false);
					this.View.AfterBackgroundOperation(args);
				}
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError("Ошибка при загрузке прав на формы", e3)));
		}

		/// <summary>
		/// Additional["keyValues"] maps a LINK_FORM to one permission value, applied as a cascade.
		/// For every row of that form in Tables[0], the three ALL_*_PERMIT cells get the value, and
		/// every column row of that table in Tables[1] gets IS_PERMIT set to it. For example, {7:
		/// true} turns on all flags of form 7's tables and all their columns. A cell is written
		/// only when it differs from the value, so unchanged rows keep their row state. No
		/// completion callback is registered here.
		/// </summary>
		private void ChangeRightsToTables(ObjectGroupOperationEventArgs args)
		{
			if (args.Additional["keyValues"] == null)
				return;
			var rows = (Dictionary<int, object>)args.Additional["keyValues"];
			this.BeginBackgroundCommand("Настройка таблиц...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] prms) =>
			{
				result = null;
				foreach (var k in rows)
				{
					var rowsFromTables = this.SimpleModel.TablesAndColumnsAccess.Tables[0].Select(string.Format("[{0}] = {1}", "LINK_FORM", k.Key));
					if (rowsFromTables.Length != 0)
					{
						foreach (DataRow rowFromTables in rowsFromTables)
						{
							// Equals on the boxed cell compares type as well as value, so a cell
							// holding DBNull, or a value of another type, counts as different and
							// is overwritten.
							if (!rowFromTables["ALL_COL_PERMIT"].Equals(k.Value))
								rowFromTables["ALL_COL_PERMIT"] = k.Value;
							if (!rowFromTables["ALL_ROW_GROUP_PERMIT"].Equals(k.Value))
								rowFromTables["ALL_ROW_GROUP_PERMIT"] = k.Value;
							if (!rowFromTables["ALL_ROW_SIDEWALL_PERMIT"].Equals(k.Value))
								rowFromTables["ALL_ROW_SIDEWALL_PERMIT"] = k.Value;
							var rowsFromCols = this.SimpleModel.TablesAndColumnsAccess.Tables[1].Select(
											string.Format("[{0}] = {1}", "LINK_TABLE", Convert.ToInt32(rowFromTables["LINK_TABLE"])));
							if (rowsFromCols.Length != 0)
							{
								foreach (DataRow rowFromCols in rowsFromCols)
								{
									if (!rowFromCols["IS_PERMIT"].Equals(k.Value))
										rowFromCols["IS_PERMIT"] = k.Value;
								}
							}
						}
					}
				}
				return true;
			}).OnFailed((s, e) => SvodTasks.SaveAndShowSvodError(e.Message, e)));
		}

		/// <summary>
		/// Same cascade one level down: each key is a LINK_TABLE, and only IS_PERMIT of that
		/// table's column rows in Tables[1] is set to the mapped value.
		/// </summary>
		private void ChangeRightsToColumns(ObjectGroupOperationEventArgs args)
		{
			if (args.Additional["keyValues"] == null)
				return;
			var rows = (Dictionary<int, object>)args.Additional["keyValues"];
			this.BeginBackgroundCommand("Настройка столбцов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] prms) =>
			{
				result = null;
				foreach (var k in rows)
				{
					var rowsFromCols = this.SimpleModel.TablesAndColumnsAccess.Tables[1].Select(string.Format("[{0}] = {1}", "LINK_TABLE", k.Key));
					if (rowsFromCols.Length != 0)
					{
						foreach (DataRow row in rowsFromCols)
						{
							if (!row["IS_PERMIT"].Equals(k.Value))
								row["IS_PERMIT"] = k.Value;
						}
					}
				}
				return true;
			}).OnFailed((s, e) => SvodTasks.SaveAndShowSvodError(e.Message, e)));
		}

		/// <summary>
		/// ObjectLinks[0] is the requested version, with 0 meaning the latest. The background step
		/// checks the local admin state, loads the version list and picks a row: for 0, the row
		/// with the newest DATE, otherwise the row with that LINK_HISTORY. Its END_DATE, or a fixed
		/// fallback date when empty, limits the organizations loaded. If no version row is found,
		/// versionEndDate stays null, tree stays null, and the view receives a null tree.
		/// </summary>
		private void LoadBudgetTree(ObjectGroupOperationEventArgs args)
		{
			DataTable versions = null;
			DataTable tree = null;
			// Captured and possibly replaced inside the lambda, so the view gets the version
			// actually chosen rather than the 0 that was requested.
			int versionLink = args.ObjectLinks[0];
			this.BeginBackgroundCommand("Загрузка дерева организаций и бюджетов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] prms) =>
			{
				result = null;
				this.SimpleModel.CheckLocalAdmin(bghandler);
				versions = LoadDataModel2.GetBudgetTreeVersionsList(bghandler, new LoadDataContext2(this.DataSource));
				DateTime? versionEndDate = null;
				if (versionLink == 0)
				{
					if (versions.Rows.Count > 0)
					{
						// Select with an empty filter and a DATE DESC sort returns every row,
						// newest first; First takes the newest. This runs only when the list is
						// not empty.
						var firstRow = versions.Select(string.Empty, "[DATE] DESC").First();
						versionLink = (int)firstRow["LINK_HISTORY"];
						versionEndDate = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(firstRow["END_DATE"]) ? new DateTime(2079, 1, 1) : (DateTime)firstRow["END_DATE"];
					}
				}
				else
				{
					DataRow[] affectedRows = versions.Select(string.Format("[{0}] = {1}", "LINK_HISTORY", versionLink));
					if (affectedRows.Length != 0)
						versionEndDate = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(affectedRows[0]["END_DATE"]) ? new DateTime(2079, 1, 1) : (DateTime)affectedRows[0]["END_DATE"];
				}
				if (versionEndDate != null)
				{
					// The tree is read for the chosen version, then configured against the budget,
					// organization and organization-type dictionaries. Organizations are limited
					// by the version's end date.
					tree = LoadDataModel2.GetBudgetTreeForAdmin(bghandler, versionLink, new LoadDataContext2(this.DataSource));
					tree = BudgetHierarchyModel2.ConfigureVersionsTable(bghandler, this.DataSource, tree, LoadDataModel2.GetDictBudgets(bghandler, contextProperties: new LoadDataContext2(this.DataSource)), LoadDataModel2.GetDictOrganizations(bghandler, endDate: versionEndDate, contextProperties: new LoadDataContext2(this.DataSource)), LoadDataModel2.GetDictOrgTypes(bghandler, contextProperties: new LoadDataContext2(this.DataSource)));
					// Appends one placeholder row: all links 0, ORDER -1, TYPE 1, no form
					// permission, with captions for a new budget and a new organization. It is
					// added only when a version was found.
					DataRow row = tree.NewRow();
					row["LINK_BUDGET_HIERARCHY"] = 0;
					row["LINK_HISTORY"] = versionLink;
					row["ORDER"] = -1;
					row["TYPE"] = 1;
					row["LINK_ORGANIZATION"] = 0;
					row["LINK_BUDGET"] = 0;
					row["EXIST_FORM_PERMISSION"] = 0;
					row["BUDGET_CODE"] = "Новый бюджет";
					row["BUDGET_NAME"] = string.Empty;
					row["ORGANIZATION_CODE"] = string.Empty;
					row["ORGANIZATION_NAME"] = string.Empty;
					row["ORGANIZATION_NAME_SHORT"] = "Новая организация";
					tree.Rows.Add(row);
				}
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
				{
					// An empty, non-null Rights table is read as no nodes this user may edit, so
					// the tree is cleared and a warning shown; tree is null if no version was
					// found, and then there is nothing to clear.
					if (this.SimpleModel.Rights != null && this.SimpleModel.Rights.Rows.Count == 0)
					{
						if (tree != null)
							tree.Rows.Clear();
						ChooseBox.Show("Нет доступных узлов для редактирования", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
					}
					// Handlers are attached before the view gets the data. The view receives the
					// versions, the tree (cleared or null in the cases above) and the version link
					// in use.
					this.AddDataHandlers();
					this.View.AfterLoadBudgetTree(versions, tree, versionLink);
				}
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}

		/// <summary>
		/// A background command always runs, but organization rights are loaded only while
		/// BudgetTreeAccess is null. On normal completion the handlers are refreshed so that a
		/// newly loaded table feeds the save button.
		/// </summary>
		private void LoadBudgetTreeAccess(ObjectGroupOperationEventArgs args)
		{
			this.BeginBackgroundCommand(string.Format("{0}. Загрузка прав...", SvodApplication.Localization.BudgetTreeWindowTitle), BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				if (this.SimpleModel.BudgetTreeAccess == null)
					this.SimpleModel.LoadOrganizationRights(s);
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
				{
					this.AddDataHandlers();
					this.View.AfterBackgroundOperation(args);
				}
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}

		/// <summary>
		/// Same pattern for actual rights, except that AddDataHandlers is not called afterwards and
		/// lists no BudgetTreeActualAccess table.
		/// </summary>
		private void LoadBudgetTreeActualAccess(ObjectGroupOperationEventArgs args)
		{
			this.BeginBackgroundCommand(string.Format("{0}. Загрузка актуальных прав...", SvodApplication.Localization.BudgetTreeWindowTitle), BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				if (this.SimpleModel.BudgetTreeActualAccess == null)
					this.SimpleModel.LoadOrganizationActualRights(s);
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
					this.View.AfterBackgroundOperation(args);
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}

		/// <summary>
		/// ObjectLinks[0] is read before the command starts, so ObjectLinks must hold at least one
		/// item. Period rights are loaded with argument 0 while BudgetTreeAccessPeriod is null.
		/// </summary>
		private void LoadBudgetTreeAccessPeriod(ObjectGroupOperationEventArgs args)
		{
			var hierarchyLink = args.ObjectLinks[0];
			this.BeginBackgroundCommand(string.Format("{0}. Загрузка прав...", SvodApplication.Localization.BudgetTreeWindowTitle), BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				if (this.SimpleModel.BudgetTreeAccessPeriod == null)
					this.SimpleModel.LoadOrganizationRightsPeriod(s, 0);
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
				{
					this.AddDataHandlers();
					this.View.AfterBackgroundOperation(args);
				}
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}

		/// <summary>
		/// Works like the file list: an existing StatusesAccess answers the view at once. Otherwise
		/// the table is loaded in the background and the handlers are refreshed before the view is
		/// answered.
		/// </summary>
		private void LoadStatusesAccess(ObjectGroupOperationEventArgs args)
		{
			if (this.SimpleModel.StatusesAccess != null)
			{
				this.View.AfterBackgroundOperation(args);
				return;
			}

			this.BeginBackgroundCommand("Загрузка прав на смену статусов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				if (this.SimpleModel.StatusesAccess == null)
					this.SimpleModel.LoadStatusesAccess(s);
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
				{
					this.AddDataHandlers();
					this.View.AfterBackgroundOperation(args);
				}
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}

		/// <summary>
		/// Same load-once pattern for dictionary access, with its own error message on failure.
		/// </summary>
		private void LoadDictionaryRights(ObjectGroupOperationEventArgs args)
		{
			if (this.SimpleModel.DictAccess != null)
			{
				this.View.AfterBackgroundOperation(args);
				return;
			}

			this.BeginBackgroundCommand("Загрузка прав на справочники...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
			{
				result = null;
				if (this.SimpleModel.DictAccess == null)
					this.SimpleModel.LoadDictionariesAccess(s);
				return true;
			}).OnCompleted((s2, e2) =>
			{
				if (e2 == CompleteState.Normal)
				{
					this.AddDataHandlers();
					this.View.AfterBackgroundOperation(args);
				}
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError("Ошибка при получении прав на справочники", e3)));
		}

        /// <summary>
        /// BPMS division rights are loaded only while the table is null. The visual schema is
        /// applied through ConfigureTableByEntity on every call, even when the table was already
        /// loaded, before the handlers are refreshed.
        /// </summary>
        private void LoadBpmsDivisionsRights(ObjectGroupOperationEventArgs args)
        {
            this.BeginBackgroundCommand("Загрузка прав на ...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler s, out object result, object[] prms) =>
            {
                result = null;
                if (this.SimpleModel.BPMSDivisionsAccess == null)
                    this.SimpleModel.LoadBPMSDivisions(s);
                SvodEntityUtils.ConfigureTableByEntity(this.SimpleModel.BPMSDivisionsRightsVisualSchema, this.SimpleModel.BPMSDivisionsAccess);
                return true;
            }).OnCompleted((s2, e2) =>
            {
                if (e2 == CompleteState.Normal)
                {
                    this.AddDataHandlers();
                    this.View.AfterBackgroundOperation(args);
                }
            })
                .OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
        }

		/// <summary>
		/// Receives picks from the dialogs opened through GetSelectablePresenterKey, branched by
		/// relation ID; other IDs are ignored.
		/// </summary>
		public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			switch (modifyingContext.RelationID)
			{
				case "SVOD_USER_GROUP_LIST":
					// Groups go through the model's AddGroup, one call per chosen row, so any
					// duplicate check rests with the model.
					foreach (var gr in selectedValues)
						this.SimpleModel.AddGroup(gr);
					break;
				case "SVOD_USER_LIST":
				// Users and sub-groups become member rows of TabRoleStructure. A LINK_USER already
				// in the table is skipped, so picking the same user twice adds one row. TYPE falls
				// back to 0 when the picked row has no TYPE key, and IS_MEMBER is set true.
				case "SUB_GROUPS":
					foreach (var user in selectedValues)
					{
						var userLink = Convert.ToInt32(user["LINK_USER"]);
						if (this.SimpleModel.TabRoleStructure.Select(string.Format("[LINK_USER] = {0}", userLink)).Length == 0)
						{
							DataRow row = this.SimpleModel.TabRoleStructure.NewRow();
							row["LINK_USER"] = userLink;
							row["TYPE"] = user.ContainsKey("TYPE") ? Convert.ToByte(user["TYPE"]) : 0;
							row["USER"] = user["LOGIN"];
							row["NOTE"] = user["NOTE"];
							row["IS_MEMBER"] = true;
							row["FIO"] = user["FIO"];
							this.SimpleModel.TabRoleStructure.Rows.Add(row);
							row.EndEdit();
						}
					}
					break;
				case "DICTIONARY_EDS_LEVEL":
					foreach (var lvl in selectedValues)
					{
						// A level whose LINK_LEVEL is already in EdsLevels is skipped. A new one
						// gets a fake LINK_RELATION from GetFakeLink and the edited user's link,
						// and the view is put into edit state directly.
						if (this.SimpleModel.EdsLevels.Select(string.Format("[LINK_LEVEL] = {0}", lvl["LINK_LEVEL"])).Length == 0)
						{
							DataRow row = this.SimpleModel.EdsLevels.NewRow();
							row["LINK_RELATION"] = SvodConstants.GetFakeLink();
							row["LINK_LEVEL"] = lvl["LINK_LEVEL"];
							row["LINK_USER"] = this.SimpleModel.OutcomeIdentifier.UserLink;
							row["CODE"] = lvl["CODE"];
							row["NAME"] = lvl["NAME"];
							this.SimpleModel.EdsLevels.Rows.Add(row);
							row.EndEdit();
							this.View.SetEditState(true);
						}
					}
					break;
                case "BUDGET_HIERARCHY":
                    // The row being edited comes from modifyingContext.Current. Only the first
                    // picked item is used, copying its organization link, code and short name, so
                    // selectedValues must hold at least one item. The view is then told with
                    // eds_form_select_org.
                    DataRow editRow = (DataRow)modifyingContext.Current;
                    editRow["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
                    editRow["code_organization"] = selectedValues[0]["ORGANIZATION_CODE"];
                    editRow["name_organization"] = selectedValues[0]["ORGANIZATION_NAME_SHORT"];
                    editRow.EndEdit();
                    this.View.AfterBackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "eds_form_select_org" });
                    break;
            }
            
		}

		/// <summary>
		/// Data handlers are attached after the base open has run, so tables loaded by the open are
		/// included.
		/// </summary>
		public override void OnOpened(IViewState viewState)
		{
			base.OnOpened(viewState);
			AddDataHandlers();
		}

		/// <summary>
		/// Handlers are removed before the reload and added again in OnReloaded, so each table
		/// stays subscribed exactly once across a reload.
		/// </summary>
		public override bool OnReloading()
		{
			RemoveDataHandlers();
			return base.OnReloading();
		}

		public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
		{
			base.OnReloaded(sender, args);
			AddDataHandlers();
		}

		/// <summary>
		/// After the base handling, a normal save is split by stored procedure. Any save other than
		/// RA_USER_PERMISSION_SAVE with ErrorID 0 clears the edit state and confirms the request
		/// was saved. A RA_USER_PERMISSION_SAVE save closes the view if the model marks the user
		/// deleted. Then the list for the user's type is reloaded if it is open as a show-only tab.
		/// If the outcome has an R_EDIT_REQUEST row with a positive int LINK_REQUEST, the request
		/// list is reloaded too.
		/// </summary>
		public override void OnSaved(object sender, SaveCompleteEventArgs args)
		{
			base.OnSaved(sender, args);
			var result = (SvodSaveResult)args.SaveResult;
			if (args.CompleteState == CompleteState.Normal)
			{
				if (result.StoredProcedureName != "RA_USER_PERMISSION_SAVE")
				{
					if (result.ErrorID == 0)
					{
						this.View.SetEditState(false);
						ChooseBox.Show("Заявка сохранена", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
					}
				}
				else
				{
					if (this.SimpleModel.IsDeletedUser)
						this.View.CloseView();
				}
			}
			string relationId = string.Empty;
			// User, Admin and Founder share the user list, and Template and TemplateAdmin share
			// the template list. Any other type leaves relationId empty and skips the reload.
			switch (this.SimpleModel.UserType)
			{
				case UserTypes.Group: relationId = "SVOD_USER_GROUP_LIST"; break;
				case UserTypes.User:
				case UserTypes.Admin:
				case UserTypes.Founder: relationId = "SVOD_USER_LIST"; break;
				case UserTypes.Template:
				case UserTypes.TemplateAdmin: relationId = "SVOD_USER_TEMPLATE_LIST"; break;
			}
			if (!string.IsNullOrEmpty(relationId) && this.IsModelPresented<UserAdmPresenter>(relationId, new BaseDictionaryIdentifier { OpenMode = BaseDictionaryOpenMode.OnlyShow }, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Tab)))
				this.ResolveSimplePresenter<UserAdmPresenter>(relationId).BeginReload(new ViewContext.OverrideProperties { ViewShowMode = ViewShowMode.Show });
			// перезагрузим, если была заявка, которая была одобрена
			if (this.SimpleModel.Outcome != null && this.SimpleModel.Outcome.Data != null && this.SimpleModel.Outcome.Data.Tables.Contains("R_EDIT_REQUEST"))
			{
				if (this.SimpleModel.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows.Count > 0)
				{
					// The is-int test rejects DBNull and values of other types before the cast.
					if (this.SimpleModel.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows[0]["LINK_REQUEST"] is int)
					{
						if ((int) this.SimpleModel.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows[0]["LINK_REQUEST"] > 0)
						{
							if (this.IsModelPresented<UserAdmPresenter>("SVOD_USER_REQUEST_LIST", new BaseDictionaryIdentifier { OpenMode = BaseDictionaryOpenMode.OnlyShow }, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Tab)))
								this.ResolveSimplePresenter<UserAdmPresenter>("SVOD_USER_REQUEST_LIST").BeginReload(new ViewContext.OverrideProperties { ViewShowMode = ViewShowMode.Show });
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens this presenter on the current user's own record in UserEditMode.Own, with the user
		/// link resolved through the given data source.
		/// </summary>
		public static void SetUserDetails(DataSource dataSource)
		{
			DomainProvider.ResolvePresenter<UserPresenter2>(dataSource, new UserIdentifier { UserLink = SvodApplication.CurrentUser.GetUserLink(dataSource), EditMode = UserEditMode.Own }).BeginOpen();
		}

		/// <summary>
		/// Runs ManageAdminRole in the background. No completion callback is registered, so this
		/// method does not refresh the view; failures are logged and shown.
		/// </summary>
		private void SetAdminRole(ObjectGroupOperationEventArgs args)
		{
			this.BeginBackgroundCommand("Выполнение операции...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] prms) =>
			{
				result = null;
                this.SimpleModel.ManageAdminRole(bghandler);
				return true;
			}).OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}

		//подписываемся на обновление содержимого таблиц, чтобы включить кнопку "Сохранить", если проведена операция с таблицей
		private void AddDataHandlers()
		{
			// Each table gets Remove before Add, so repeated calls after every load never stack a
			// second handler on a table that is already wired. Null tables, not loaded yet, are
			// skipped and picked up by a later call. TablesAndColumnsAccess contributes its first
			// two tables, the table rows and then the column rows.
			if (this.SimpleModel.TabUser != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabUser);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabUser);
			}
			if (this.SimpleModel.TabUserGroups != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabUserGroups);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabUserGroups);
			}
			if (this.SimpleModel.TabRoleStructure != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabRoleStructure);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TabRoleStructure);
			}
			if (this.SimpleModel.FormAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.FormAccess);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.FormAccess);
			}
			if (this.SimpleModel.TablesAndColumnsAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TablesAndColumnsAccess.Tables[0]);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TablesAndColumnsAccess.Tables[0]);
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TablesAndColumnsAccess.Tables[1]);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.TablesAndColumnsAccess.Tables[1]);
			}
			if (this.SimpleModel.BudgetTreeAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BudgetTreeAccess);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.BudgetTreeAccess);
			}
			if (this.SimpleModel.BudgetTreeAccessPeriod != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BudgetTreeAccessPeriod);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.BudgetTreeAccessPeriod);
			}
			if (this.SimpleModel.StatusesAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.StatusesAccess);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.StatusesAccess);
			}
			if (this.SimpleModel.DictAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.DictAccess);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.DictAccess);
			}
			if (this.SimpleModel.BPMSDivisionsAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BPMSDivisionsAccess);
				BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.BPMSDivisionsAccess);
			}
		}

		//отписываемся от обновления содержимого таблиц
		private void RemoveDataHandlers()
		{
			// Mirror of AddDataHandlers for the same tables; tables that are still null are
			// skipped.
			if (this.SimpleModel.TabUser != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabUser);
			if (this.SimpleModel.TabUserGroups != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabUserGroups);
			if (this.SimpleModel.TabRoleStructure != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TabRoleStructure);
			if (this.SimpleModel.FormAccess != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.FormAccess);
			if (this.SimpleModel.TablesAndColumnsAccess != null)
			{
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TablesAndColumnsAccess.Tables[0]);
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.TablesAndColumnsAccess.Tables[1]);
			}
			if (this.SimpleModel.BudgetTreeAccess != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BudgetTreeAccess);
			if (this.SimpleModel.BudgetTreeAccessPeriod != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BudgetTreeAccessPeriod);
			if (this.SimpleModel.StatusesAccess != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.StatusesAccess);
			if (this.SimpleModel.DictAccess != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.DictAccess);
			if (this.SimpleModel.BPMSDivisionsAccess != null)
				BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BPMSDivisionsAccess);
		}

		/// <summary>
		/// Builds an HTML report for the hierarchy. The view's mode, date, tree links, version link
		/// and this user's link go to GetUsersList, the result is rendered with the column captions
		/// below and args.Text as the title, and the view shows it in a protocol window. userLink
		/// is read before the command starts.
		/// </summary>
		private void View_OpenHierarchyRights(IUserView2 sender, OpenUsersListEventArgs args)
		{
			string protocol = null;
			var userLink = this.SimpleModel.OutcomeIdentifier.UserLink;
			this.BeginBackgroundCommand("Получение списка пользователей...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] prms) =>
			{
                // Keys are column names of the returned data; values are the captions shown in the
                // report.
                Dictionary<string, string> htmlDescription = new Dictionary<string, string>{
                    {"LOGINAME", "Имя пользователя"},
                    {"LEVEL", "Уровень"},
                    {"IS_PERMIT", "Доступ"}
                };

				var protocolData = LoadFormDataModel.GetUsersList(bghandler, this.DataSource, 
					args.Mode, args.Date, args.TreeLinks, args.VersionLink, new LoadDataContext(), userLink);

				protocol = SvodHtmlProtocol.GetHtmlProtocol(protocolData, htmlDescription, args.Text).ToString();
				result = null;
				return true;
			}).OnCompleted((s2, e2) => this.View.ShowHtmlProtocol(protocol, "Иерархия прав"))
				.OnFailed((s3, e3) => SvodTasks.SaveAndShowSvodError(e3.Message, e3)));
		}
	}
}
