/*
 * Presenter for a user's form-rights editor: it subscribes to view events, runs model loads and
 * bulk right changes as background commands, and reports the results back to the view. Each load
 * handler makes the parent user view's container transparent while it runs. On success the handler
 * restores the container and resets the edit state to whether the model had changes before the
 * load. On failure it only restores the container and shows the error. Bulk operations switch
 * RightsTree events off for the batch and back on when it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.User;
using Allabex.Svod.Views.UI.Utils;
using Allabex.Core.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainModels.Admin;

namespace Allabex.Svod.DomainPresenters.Presenters.User
{
	public class UserFormRightsPresenter : BaseSvodSimplePresenter<IUserFormRightsView, UserFormRightsModel>
	{
		#region Свойства

		/// <summary>
		/// Cache for the parent presenter, filled lazily by ParentOutcomeInfo and consulted only
		/// when the view is not modal.
		/// </summary>
		private ISimplePresenter m_userPresenter;

		/// <summary>
		/// Родительское диалоговое окно
		/// </summary>
		ISimplePresenter ParentOutcomeInfo
		{
			get
			{
				// In a modal view this presenter is its own parent; otherwise the user presenter
				// is resolved on first use and the same instance is returned afterwards.
				if (!ModelUtils.IsViewModal(ViewContext))
				{
					if (m_userPresenter == null)
					{
						// The parent is a UserPresenter keyed by the identifier of the user model
						// held by this presenter's model.
						UserModel currentUser = SimpleModel.GetUserModel();
						m_userPresenter = DomainProvider.ResolvePresenter<UserPresenter>(DataSource, currentUser.Identifier);
					}
					return m_userPresenter;
				}
				else
				{
					return this;
				}
			}
		}
		#endregion
		#region Методы

		/// <summary>
		/// Подписка только на определенные события представления. 
		/// </summary>
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			View.LoadTaskRights += View_LoadTaskRights;
			View.LoadReadOnlyRights += View_LoadReadOnlyRights;
			View.LoadTaskReadOnlyRights += View_LoadTaskReadOnlyRights;
			View.LoadFormTables += View_LoadFormTables;
			View.SetEdit += View_SetEdit;
			View.GroupOperation += View_GroupOperation;
			View.SaveFormChanges += ViewSaveFormChanges;
			View.UpdateFormWritePermission += View_UpdateFormWritePermission;
		}

		/// <summary>
		/// Отписка только от определенных событий представления
		/// </summary>
		public override void UnsubscribeFromViewEvents()
		{
			// Handlers are removed before the base unsubscription, the reverse of the order used
			// in SubscribeToViewEvents.
			View.LoadTaskRights -= View_LoadTaskRights;
			View.LoadReadOnlyRights -= View_LoadReadOnlyRights;
			View.LoadTaskReadOnlyRights -= View_LoadTaskReadOnlyRights;
			View.LoadFormTables -= View_LoadFormTables;
			View.SetEdit -= View_SetEdit;
			View.GroupOperation -= View_GroupOperation;
			View.SaveFormChanges -= ViewSaveFormChanges;
			View.UpdateFormWritePermission -= View_UpdateFormWritePermission;
			base.UnsubscribeFromViewEvents();
		}

		private void ViewSaveFormChanges(IUserFormRightsView sender, ViewEventArgs args)
		{
			// Saving is delegated entirely to the model's ExportFormChanges.
			SimpleModel.ExportFormChanges();
		}

		protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
		{
			switch (e.Event)
			{
				// UPDATE_COLUMNS_PERMISSIONS is swallowed here, and every other UI call goes to
				// the base handler.
				case "UPDATE_COLUMNS_PERMISSIONS":
					// не обрабатываем это событие базовым методом
					break;
				default:
					base.DefaultViewUICallHandler(sender, e);
					break;
			}
		}

		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			switch (selectingViewArgs.RelationID)
			{
				// Current must be an int list of at least five items in the order form, table,
				// budget, organization, user. For [10, 3, 7, 5, 42], UserLink is 42 when CopyLink
				// is null and 8 when CopyLink is 8.
				case "ID_FORM_TABLE_ADDITIONAL_RIGHTS":
					// тип DomainPresenter'а для получения значений
					Type type = typeof(UserFormTableRightsPresenter);
					// идентификатор связи, по которой получаем значения
					string relationID = selectingViewArgs.RelationID;
					// идентификатор прав на таблицу
					var formTableRightsID = new UserFormTableRightsIdentifier
						{
							FormLink = ((IList<int>) selectingViewArgs.Current)[0],
							TableLink = ((IList<int>) selectingViewArgs.Current)[1],
							BudgetLink = ((IList<int>) selectingViewArgs.Current)[2],
							OrganizationLink = ((IList<int>) selectingViewArgs.Current)[3],
							UserLink = SimpleModel.Identifier.CopyLink ?? ((IList<int>) selectingViewArgs.Current)[4],
							OwnerIdentifier = SimpleModel.Identifier
						};

					return
						new SelectablePresenterKey(type, relationID, formTableRightsID, new FrameContext(FrameType.Default));
			}
			// Any other relation id yields no selectable presenter.
			return null;
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			// View_SetEdit ignores its arguments, so nulls are passed; the save button is
			// activated only when the model reports changes.
			if (SimpleModel.HasChanges())
				View_SetEdit(null, null);
		}

		private void View_LoadTaskRights(IUserFormRightsView sender, LoadTaskRightsEventArgs args)
		{
			// Если это пользовательский интерфейс
			IUserView userView = ParentOutcomeInfo.View as IUserView;
			// The change flag is read before the background load and reapplied to the parent view
			// when the load completes.
			bool hasChanges = SimpleModel.HasChanges();
			if (userView != null)
				userView.MakeContainerTransparent();

			BeginBackgroundCommand("Загрузка прав на статусы...",
				new BackgroundHandlerInViewContextBuilder(
					(BackgroundCommand) ((IBackgroundHandler bghandler2, out object result2, object[] args2) =>
					{
						result2 = null;
						// Runs on the background handler; the result stays null and returning true
						// signals success.
						SimpleModel.LoadTaskRights();
						return true;
					}), new object[0]).OnCompleted(
						(OnCompletedCommand) ((object sender2, CompleteState e2) =>
						{
							// Unlike the two read-only loaders, which notify the sending view,
							// this one notifies the presenter's View.
							View.AfterLoadTaskRights();
							if (userView != null)
							{
								userView.RestoreContainer();
								userView.SetEditState(hasChanges);
							}
						})).OnFailed(
							(OnFailedCommand) ((object sender3, Exception e3) =>
							{
								if (userView != null)
								{
									userView.RestoreContainer();
								}
								// On failure the container is restored, but the edit state is left
								// as it is.
								ErrorHelper.ShowAndLogError(e3.Message, e3);
							})),
				ViewContext,
				null);
		}

		private void View_LoadReadOnlyRights(IUserFormRightsView sender, LoadReadOnlyRightsEventArgs args)
		{
			// Если это пользовательский интерфейс
			IUserView userView = ParentOutcomeInfo.View as IUserView;
			bool hasChanges = SimpleModel.HasChanges();
			if (userView != null) 
				userView.MakeContainerTransparent();

			BeginBackgroundCommand("Загрузка актуальных прав на формы...",
				new BackgroundHandlerInViewContextBuilder(
					(BackgroundCommand) ((IBackgroundHandler bghandler2, out object result2, object[] args2) =>
					{
						result2 = null;
						SimpleModel.LoadReportReadOnlyRights();
						return true;
					}), new object[0]).OnCompleted(
						(OnCompletedCommand)((object sender2, CompleteState e2) =>
						{
							// The completion callback notifies the view that raised the event.
							sender.AfterLoadActualRights();
							if (userView != null)
							{
								userView.RestoreContainer();
								userView.SetEditState(hasChanges); 
							}
						})).OnFailed(
							(OnFailedCommand) ((object sender3, Exception e3) =>
							{
								if (userView != null)
								{
									userView.RestoreContainer();
								}
								ErrorHelper.ShowAndLogError(e3.Message, e3);
							})),
				ViewContext,
				null);
		}
		
		private void View_LoadTaskReadOnlyRights(IUserFormRightsView sender, LoadTaskReadOnlyRightsEventArgs args)
		{
			// Если это пользовательский интерфейс
			IUserView userView = ParentOutcomeInfo.View as IUserView;
			bool hasChanges = SimpleModel.HasChanges();
			if (userView != null) 
				userView.MakeContainerTransparent();

			BeginBackgroundCommand("Загрузка актуальных прав на статусы...",
				new BackgroundHandlerInViewContextBuilder(
					(BackgroundCommand) ((IBackgroundHandler bghandler2, out object result2, object[] args2) =>
					{
						result2 = null;
						SimpleModel.LoadTaskReadOnlyRights();
						return true;
					}), new object[0]).OnCompleted(
						(OnCompletedCommand)((object sender2, CompleteState e2) =>
						{
							// Same pattern as the actual-form-rights load, but for status rights.
							sender.AfterLoadTaskActualRights();
							if (userView != null)
							{
								userView.RestoreContainer();
								userView.SetEditState(hasChanges);
							}
						})).OnFailed(
							(OnFailedCommand) ((object sender3, Exception e3) =>
							{
								if (userView != null)
								{
									userView.RestoreContainer();
								}
								ErrorHelper.ShowAndLogError(e3.Message, e3);
							})),
				ViewContext,
				null);
		}

		private void View_LoadFormTables(IUserFormRightsView sender, LoadFormTablesEventArgs args)
		{
			// TABLE_RIGHTS already holding rows for this form, or a negative form link, means only
			// the filter is applied and nothing is loaded. For FormLink 15 with matching rows, or
			// FormLink -1, the method returns right after ApplyFilter.
			DataTable dt = SimpleModel.Outcome.Data.Tables["TABLE_RIGHTS"];
			DataRow[] fitDataRows = dt.Select(
				string.Format("[LINK_FORM] = {0}", args.FormLink));

			if (fitDataRows.Length > 0 || args.FormLink < 0)
			{
				View.ApplyFilter(args.FormLink);
				return;
			}

			// Если это пользовательский интерфейс
			IUserView userView = ParentOutcomeInfo.View as IUserView;
			bool hasChanges = SimpleModel.HasChanges();
			if (userView != null) 
				userView.MakeContainerTransparent();

			// The command runs in a new ViewContext copied from the parent user view's context
			// when there is one, otherwise in this presenter's context. Budget and organization
			// come from the model's identifier.
			BeginBackgroundCommand("Загрузка прав на таблицы формы...",
				new BackgroundHandlerInViewContextBuilder(
					(BackgroundCommand) ((IBackgroundHandler bghandler2, out object result2, object[] args2) =>
					{
						result2 = null;
						SimpleModel.LoadFormTables(
							args.FormLink,
							SimpleModel.Identifier.BudgetLink,
							SimpleModel.Identifier.OrganizationLink);
						return true;
					}), new object[0]).OnCompleted(
						(OnCompletedCommand)((object sender2, CompleteState e2) =>
						{
							if (userView != null)
							{
								userView.RestoreContainer();
								userView.SetEditState(hasChanges);
							}
							// The filter is applied only after the table rights have been loaded
							// into the model.
							View.ApplyFilter(args.FormLink);
						})).OnFailed(
							(OnFailedCommand) ((object sender3, Exception e3) =>
							{
								if (userView != null)
								{
									userView.RestoreContainer();
								}
								ErrorHelper.ShowAndLogError(e3.Message, e3);
							})),
				(userView != null) ? new ViewContext(userView.ViewContext) : ViewContext,
				null);
		}

		private void View_SetEdit(IUserFormRightsView sender, ViewEventArgs args)
		{
			// Without a parent IUserView this handler does nothing.
			IUserView userView = ParentOutcomeInfo.View as IUserView;
			if (userView != null)
				userView.ActivateSaveButton();
		}

		private void View_GroupOperation(IUserFormRightsView sender, UserGroupOperationEventArgs args)
		{
			// No ViewContext is passed here, unlike the load handlers, and progress is routed to
			// OnProgress.
			BeginBackgroundCommand("Выполнение операции...",
				new BackgroundHandlerInViewContextBuilder(
					(BackgroundCommand) ((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
					{
						result = null;
						// Tree events are switched off for the whole bulk change so each row edit
						// does not raise its own notification; they are switched back on here on
						// success, or in the failure handler when an exception is thrown.
						SimpleModel.RightsTree.AllEventsEnabled = false;
						switch (args.OperationCode)
						{
							// SET_COLUMNS applies SetTableRights to every FORM_RIGHTS row.
							// Progress is the percentage of rows finished before the current one,
							// so for 50 rows, i = 25 reports 50% and the last step reports 98%.
							case "SET_COLUMNS":
								DataTable dt = SimpleModel.Outcome.Data.Tables["FORM_RIGHTS"];
								// The percentage is computed only inside the loop, so an empty
								// table never divides by zero.
								for (int i = 0; i < dt.Rows.Count; i++)
								{
									int progress = i*100/dt.Rows.Count;
									bgHandler.ShowBgState(0, string.Format("Обработано {0}%", progress));
									DataRow dr = dt.Rows[i];
									SimpleModel.SetTableRights(dr);
								}
								break;
							default:
								// For other codes, each table keeps only the requested columns it
								// actually has. If IS_WRITE is among them and the table has
								// LINK_FORM, SetTableRights runs on all its rows before the new
								// values are written.
								foreach (DataTable dt1 in args.Tables)
								{
									var columnsToChange1 = args.Columns.Where(c => dt1.Columns.Contains(c)).ToList();
									if (columnsToChange1.Contains("IS_WRITE") && dt1.Columns.Contains("LINK_FORM"))
									{
										var drc = dt1.Select();
										SimpleModel.SetTableRights(drc);
									}
									foreach (DataRow dr in dt1.Rows)
										columnsToChange1.ForEach(c => dr[c] = args.Value);
									// EndEdit is called on the last row only, and the guard skips
									// empty tables.
									if (dt1.Rows.Count > 0)
										dt1.Rows[dt1.Rows.Count - 1].EndEdit();
								}
								break;
						}
						SimpleModel.RightsTree.AllEventsEnabled = true;
						return true;
					}), new object[0]).OnProgress(OnProgress).OnCompleted(
						(OnCompletedCommand) ((object s2, CompleteState e2) =>
						{
							if (View != null)
								View.AfterGroupOperation(args.OperationCode);

							// A non-null GetChanges result means the dataset holds pending
							// changes, so the save button is activated.
							if (SimpleModel.Outcome.Data.GetChanges() != null)
								View_SetEdit(View, new ViewEventArgs(SimpleModel));
						})).OnFailed(
							(OnFailedCommand) ((object s3, Exception e3) =>
							{
								// The success path that re-enables events was skipped by the
								// exception, so they are switched back on here.
								SimpleModel.RightsTree.AllEventsEnabled = true;
								ErrorHelper.ShowAndLogError(e3.Message, e3);
								if (View != null)
									View.AfterGroupOperation(args.OperationCode);
							}))
			);
		}

		private void View_UpdateFormWritePermission(IUserFormRightsView sender, UpdateFormWritePermissionEventArgs args)
		{
			BeginBackgroundCommand("Выполнение операции...",
				new BackgroundHandlerInViewContextBuilder(
					(BackgroundCommand) ((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
					{
						result = null;
						SimpleModel.RightsTree.AllEventsEnabled = false;
						DataTable dt = SimpleModel.Outcome.Data.Tables["FORM_RIGHTS"];
						// With a null Rights dictionary no rows change and only the event switch
						// is toggled. Otherwise only its keys are used, as the LINK_FORM values
						// that select FORM_RIGHTS rows.
						if (args.Rights != null)
						{
							List<int> ids = args.Rights.Keys.ToList();
							var dr = dt.Select(string.Format("[{0}] in ({1})", "LINK_FORM", ids.ToString(',')));
							SimpleModel.SetTableRights(dr);
						}
						SimpleModel.RightsTree.AllEventsEnabled = true;
						return true;
					}), new object[0]).OnProgress(OnProgress).OnCompleted(
						(OnCompletedCommand) ((s2, e2) =>
						{
							// The view is notified with no operation code, and the save button is
							// not activated, unlike the group operation.
							if (View != null)
								View.AfterGroupOperation(null);
						})).OnFailed(
							(OnFailedCommand) ((s3, e3) =>
							{
								SimpleModel.RightsTree.AllEventsEnabled = true;
								ErrorHelper.ShowAndLogError(e3.Message, e3);
								if (View != null)
									View.AfterGroupOperation(null);
							}))
			);
		}

		#endregion
	}
}
