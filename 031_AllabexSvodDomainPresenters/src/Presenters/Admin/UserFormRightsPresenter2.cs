/*
 * Presents a user's form and status rights and runs bulk edits on them. View events are wired to
 * handlers that run model loads, group edits and report building as background commands. Load
 * handlers dim the parent user view's container while they run and restore it on both success and
 * failure. Edits reach the parent user view, resolved lazily from the model's user, to enable its
 * save button. Group edits write straight into the model's three rights tables with two of the
 * model's change handlers detached.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Message;
using Allabex.CoreUtils.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Views.Abstract;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters.FilterPresenters;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Chips.LogEvents;
using Allabex.Statistic.Target;
using Allabex.Core.DomainControllers.Objects;
using Allabex.Svod.DomainModels.ModelObjects;
using Allabex.Core.Views.Objects;
using Allabex.Svod.DomainModels.Form;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
	public class UserFormRightsPresenter2 : BaseSvodSimplePresenter<IUserFormRightsView2, UserFormRightsModel2>
	{
		private ISimplePresenter m_userPresenter;
		/// <summary>
		/// Resolves the UserPresenter for the model's user on first access and caches it in
		/// m_userPresenter. Later reads return the same presenter even if the model's user changes.
		/// The load handlers and View_SetEdit use its View to reach the enclosing user screen.
		/// </summary>
		private ISimplePresenter ParentOutcomeInfo
		{
			get
			{
				if (m_userPresenter == null)
				{
					UserModel userModel = SimpleModel.GetUserModel();
					m_userPresenter =
						DomainProvider.ResolvePresenter<UserPresenter>(DataSource, userModel.Identifier, null);
				}
				return m_userPresenter;
			}
		}

		/// <summary>
		/// Subscribe and unsubscribe must list the same seven handlers. Base subscription runs
		/// first here and base unsubscription runs last, so the base wiring spans the presenter's
		/// own wiring. A handler added to only one list would be left attached or would never fire.
		/// </summary>
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();

			View.LoadTaskRights += View_LoadTaskRights;
			View.LoadReadOnlyRights += View_LoadReadOnlyRights;
			View.LoadTaskReadOnlyRights += View_LoadTaskReadOnlyRights;
			View.SetEdit += View_SetEdit;
			View.GroupOperation += View_GroupOperation;
			View.SaveFormChanges += ViewSaveFormChanges;
			View.OpenHierarchyRights += View_OpenHierarchyRights;
		}

		public override void UnsubscribeFromViewEvents()
		{
			View.LoadTaskRights -= View_LoadTaskRights;
			View.LoadReadOnlyRights -= View_LoadReadOnlyRights;
			View.LoadTaskReadOnlyRights -= View_LoadTaskReadOnlyRights;
			View.SetEdit -= View_SetEdit;
			View.GroupOperation -= View_GroupOperation;
			View.SaveFormChanges -= ViewSaveFormChanges;
			View.OpenHierarchyRights -= View_OpenHierarchyRights;
			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// The protocol string is set by the background delegate and read by OnCompleted after it,
		/// so the completion callback always sees the built HTML. The last argument is null here,
		/// while the load handlers pass ViewContext.
		/// </summary>
		private void View_OpenHierarchyRights(IUserFormRightsView2 userFormRightsView2, LoadHierarchyRightsEventArgs args)
		{
			string protocol = null;
			BeginBackgroundCommand("Получение списка пользователей...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
			{
				Dictionary<string, string> fieldCaptions;
				// Status hierarchy: the columns are saved-form statuses 10 to 80 in steps of 10.
				// The else branch uses the per-form permission flags instead.
				if (!args.IsFormRights)
				{
					fieldCaptions = new Dictionary<string, string>
						{
							{"LOGINAME", "Имя пользователя"},
							{"LEVEL", "Уровень"},
							{"SAVED_FORM_STATUS_10", "Запланирован"},
							{"SAVED_FORM_STATUS_20", "Редактирование"},
							{"SAVED_FORM_STATUS_30", "Готов к проверке"},
							{"SAVED_FORM_STATUS_40", "На доработку"},
							{"SAVED_FORM_STATUS_50", "Проверен"},
							{"SAVED_FORM_STATUS_60", "Проверяется"},
							{"SAVED_FORM_STATUS_70", "Включен в свод"},
							{"SAVED_FORM_STATUS_80", "Утвержден"}
						};
				}
				else
				{
					fieldCaptions = new Dictionary<string, string>
						{
							{"LOGINAME", "Имя пользователя"},
							{"LEVEL", "Уровень"},
							{"IS_READ", "Чтение"},
							{"IS_WRITE", "Запись"},
							{"IS_DELETE", "Удаление"},
							{"IS_SVOD", "Создание сводной формы"},
							{"IS_CHECK", "Проверка КС"},
							{"IS_PRINT", "Печать"},
							{"IS_IMPORT", "Импорт"},
							{"IS_EXPORT", "Экспорт"},
							{"IS_DEVELOP", "Редактирование структуры"}
						};
					
				}

				// The hierarchy is fetched for the given user, form, budget and organization
				// links. The table's column names must match the caption keys chosen above.
				var table = LoadDataModel.GetHierarchyRightsForm(bghandler, DataSource, args.UserLink, args.LinkForm,
																 args.BudgetLink, args.OrganizationLink, args.IsFormRights,
																 new LoadDataContext());

				// Cell callback for the HTML report: "&nbsp;" marks an empty value and is shown as
				// "Not defined".
				Func<StringBuilder, string, object, bool> header = (sb, key, value) =>
					{
						var v = value.ToString();
						if (v.Equals("&nbsp;"))
							v = "Не определено";
						sb.AppendFormat("<td>{0}</td>", v);
						return true;
					};

				// The HTML is built from the table with the chosen captions, args.Code and the
				// cell callback. The callback returns true for every cell.
				protocol = SvodHtmlProtocol.GetHtmlProtocol(table, fieldCaptions, args.Code, string.Empty, null, null, new KeyValuePair<string, List<string>>(), header).ToString();

				result = null;
				return true;
			}).OnCompleted(delegate
			{
				// The report is shown only on completion. A failure goes to SaveAndShowSvodError
				// and shows nothing.
				View.ShowHtmlProtocol(protocol, "Иерархия прав");
			}).OnFailed( (s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)), null);
		}

		private void ViewSaveFormChanges(IUserFormRightsView2 userFormRightsView2, EventArgs args)
		{
			// Saving the form delegates wholly to the model's export of its pending changes.
			SimpleModel.ExportFormChanges();
		}

		/// <summary>
		/// After a selection, the save button is enabled only if the model reports unsaved changes.
		/// Null sender and args are passed because View_SetEdit reads neither.
		/// </summary>
		public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			if (SimpleModel.HasChanges())
			{
				View_SetEdit(null, null);
			}
		}
		
		/// <summary>
		/// Dims the parent user container while task rights load. RestoreContainer is called in
		/// both OnCompleted and OnFailed so the container is never left dimmed. AfterLoadTaskRights
		/// runs only for CompleteState.Completed, while other end states still restore the
		/// container.
		/// </summary>
		private void View_LoadTaskRights(IUserFormRightsView2 sender, LoadTaskRightsEventArgs args)
		{
			var userView = ParentOutcomeInfo.View as IUserView;
			if (userView != null)
				userView.MakeContainerTransparent();

			BeginBackgroundCommand("Загрузка прав на статусы...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result2, object[] args2)
			{
				result2 = null;
				SimpleModel.LoadTaskRights(bghandler);

				return true;
			}).OnCompleted(delegate(object sender2, CompleteState e2)
			{
					if (e2 == CompleteState.Completed)
					{
						View.AfterLoadTaskRights();
					}

					if (userView != null)
						userView.RestoreContainer();
			}
			).OnFailed(delegate(object sender3, Exception e3)
			{
				if (userView != null)
					userView.RestoreContainer();

				Tasks.SaveAndShowSvodError(e3.Message, e3);
			}), ViewContext);
		}

		private void View_LoadReadOnlyRights(IUserFormRightsView2 sender, LoadReadOnlyRightsEventArgs args)
		{
			var userView = ParentOutcomeInfo.View as IUserView;
			if (userView != null) 
				userView.MakeContainerTransparent();

			BeginBackgroundCommand("Загрузка актуальных прав на формы...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result2, object[] args2)
				{
					result2 = null;

					// Loads the model's read-only form rights on the background handler. The
					// caller's view gets AfterLoadActualRights only when the command completes.
					SimpleModel.LoadReportReadOnlyRights(bghandler);

					return true;
				}).OnCompleted(delegate(object sender2, CompleteState e2)
				{
					if (e2 == CompleteState.Completed)
					{
						sender.AfterLoadActualRights();
					}

					if (userView != null)
						userView.RestoreContainer();
				}
				).OnFailed(delegate(object sender3, Exception e3)
				{
					if (userView != null)
						userView.RestoreContainer();

					Tasks.SaveAndShowSvodError(e3.Message, e3);
				}), ViewContext);
		}

		private void View_LoadTaskReadOnlyRights(IUserFormRightsView2 sender, LoadTaskReadOnlyRightsEventArgs args)
		{
			var userView = ParentOutcomeInfo.View as IUserView;
			if (userView != null) 
				userView.MakeContainerTransparent();

			BeginBackgroundCommand("Загрузка актуальных прав на статусы...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result2, object[] args2)
				{
					result2 = null;

					// Same pattern as the other loads, for read-only status rights. The view
					// receives AfterLoadTaskActualRights on completion.
					SimpleModel.LoadTaskReadOnlyRights(bghandler);

					return true;
				}).OnCompleted(delegate (object sender2, CompleteState e2)
				{
						if (e2 == CompleteState.Completed)
						{
							sender.AfterLoadTaskActualRights();
						}

						if (userView != null)
							userView.RestoreContainer();
				}).OnFailed( delegate(object sender3, Exception e3)
				{
					if (userView != null)
						userView.RestoreContainer();

					Tasks.SaveAndShowSvodError(e3.Message, e3);
				}), ViewContext);
		}

		/// <summary>
		/// Precondition: the parent view must implement IActivateSaveButton, because the explicit
		/// cast throws InvalidCastException otherwise. Nothing happens when the parent view is not
		/// an IUserView.
		/// </summary>
		private void View_SetEdit(IUserFormRightsView2 sender, EventArgs args)
		{
			var userView = ParentOutcomeInfo.View as IUserView;
			if (userView != null)
				((IActivateSaveButton)userView).ActivateSaveButton();
		}

		private void View_GroupOperation(IUserFormRightsView2 sender, UserGroupOperationEventArgs args)
		{
			// SET_COLUMNS applies SetTableRights to each FormRights row and returns early. Any
			// other code bulk-sets or inverts the selected columns across the three rights tables.
			BeginBackgroundCommand("Выполнение операции...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
				{
					result = null;
					if (args.OperationCode == "SET_COLUMNS")
					{
						DataTable table = SimpleModel.FormRights;
						for (int i = 0; i < table.Rows.Count; i++)
						{
							// Progress is the share of rows done before the current one. With 4
							// rows it reports 0, 25, 50 and 75 percent. An empty table skips the
							// loop, so there is no division by zero.
							int j = i * 100 / table.Rows.Count;
							ModelUtils.ShowBgState(bghandler, 0, string.Format("Обработано {0}%", j));
							SimpleModel.SetTableRights(table.Rows[i]);
						}
						return true;
					}
					// Only MARK_INVERT inverts. Every other code writes args.Value into each
					// selected cell.
					var inverted = args.OperationCode.Equals("MARK_INVERT");

					// Null Columns, or any saved-form status column, means status rights are
					// involved. Task rights are loaded once, while StatusChanged is still null,
					// and then flagged as changed. Otherwise the four aggregate permit columns are
					// appended to the caller's list so they are set along with the chosen ones.
					if (args.Columns == null ||
						args.Columns.Any(c => c.StartsWith("SAVED_FORM_STATUS_")))
					{
						if(SimpleModel.StatusChanged == null)
							SimpleModel.LoadTaskRights(bghandler);
						SimpleModel.StatusChanged = true;
					}
					else
					{
						args.Columns.AddRange(new List<string>
						{
							"ALL_COL_PERMIT",
							"ALL_ROW_GROUP_PERMIT",
							"ALL_ROW_SIDEWALL_PERMIT",
							"IS_PERMIT"
						});
					}

					// With no explicit columns, every key of ReportIconNames is targeted.
					List<string> formCols = args.Columns ?? SimpleModel.ReportIconNames.Keys.ToList();

					var formRights = SimpleModel.FormRights;
					var tableRights = SimpleModel.TableRights;
					var columnRights = SimpleModel.ColumnRights;
					// Detach the change handlers for the bulk edit so that each cell write does
					// not run the model's per-cell change logic; they are reattached after all
					// three tables are processed, also when a write throws.
					formRights.ColumnChanged -= SimpleModel.OnFormRightsChanged;
					tableRights.ColumnChanged -= SimpleModel.OnTableRightsChanged;
					try
					{

					// Each table keeps only the target names it actually has. A column missing
					// from a table is skipped rather than raising an error.
					var formRightsCols = formCols.Where(c => formRights.Columns.Contains(c)).ToList();
					var tableRightsCols = formCols.Where(c => tableRights.Columns.Contains(c)).ToList();
					var columnRightsCols = formCols.Where(c => columnRights.Columns.Contains(c)).ToList();
					foreach (DataRow dr in formRights.Rows)
					{
						if (inverted)
						{
							formRightsCols.ForEach(c =>
								{
									// DBNull or a non-bool value counts as false, so inversion
									// turns true into false and DBNull into true. EndEdit commits
									// the row after each cell.
									dr[c] = !(dr[c] as bool? ?? false);
									dr.EndEdit();
								});
						}
						else
						{
							formRightsCols.ForEach(c =>
                                {
                                    dr[c] = args.Value;
                                    dr.EndEdit();         
                                });
						}
					}
					foreach (DataRow dr in tableRights.Rows)
					{
						if (inverted)
						{
							// Same per-cell set or invert for the table-level rights.
							tableRightsCols.ForEach(c   => { dr[c] = !(dr[c] as bool? ?? false);
																	dr.EndEdit();   });
						}
						else
						tableRightsCols.ForEach(c   => { dr[c] = args.Value;
                                                            dr.EndEdit();   });
					}
					foreach (DataRow dr in columnRights.Rows)
					{
						if (inverted)
						{
							// Same for the column-level rights. No ColumnChanged handler is
							// detached for this table here.
							columnRightsCols.ForEach(c  => { dr[c] = !(dr[c] as bool? ?? false);
                                                                dr.EndEdit();   });
						}
						else
						columnRightsCols.ForEach(c  => { dr[c] = args.Value;
                                                            dr.EndEdit();   });
					}
					}
					finally
					{
						// The handlers are reattached in finally, so a failed write cannot leave
						// the model without its change tracking.
						formRights.ColumnChanged += SimpleModel.OnFormRightsChanged;
						tableRights.ColumnChanged += SimpleModel.OnTableRightsChanged;
					}
					return true;
				}).OnProgress(OnProgress).OnCompleted(delegate
				{
					// The view is told the operation ended on both completion and failure, which
					// lets it finish the operation either way.
					if (View != null)
					{
						View.AfterGroupOperation(args.OperationCode);
					}

					// GetChanges returns null when the data set has no modified rows. The save
					// button is therefore enabled only when the data actually holds changes.
					if (SimpleModel.Outcome.Data.GetChanges() != null)
						View_SetEdit(View, EventArgs.Empty);
				}).OnFailed(delegate(object s3, Exception e3)
				{
					Tasks.SaveAndShowSvodError(e3.Message, e3);

					if (View != null)
					{
						View.AfterGroupOperation(args.OperationCode);
					}
				}), null);
		}
	}

}
