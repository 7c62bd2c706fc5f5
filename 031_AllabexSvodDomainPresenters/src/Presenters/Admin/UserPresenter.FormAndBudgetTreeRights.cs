/*
 * Loads and edits a user's rights on forms, table columns and the organization/budget tree for the
 * user admin screen. Every model call runs through TaskBuilder and RunInViewContext, which shows a
 * progress message while the work runs. Most handlers then call AddDataHandlers and notify the
 * view through AfterBackgroundOperationAsync. Several loaders skip the model call when the model
 * already holds the data, so later calls reuse the first result. Exceptions are saved and shown
 * through ExceptionUtils.SaveAndShowError rather than rethrown, so the view is not notified after
 * a failure.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Utils;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using ExceptionUtils = Allabex.Svod.Utils.Utils.ExceptionUtils;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
	public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
	{

		/// <summary>
		/// Loads all form rights on the first call, then tops them up for one budget/organization
		/// pair when the view asks for a pair that is not yet loaded.
		/// </summary>
		private async Task LoadFormAccessAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
		{
			if (Model.FormAccess != null)
			{
				// When rights are already loaded and no pair is given, there is nothing to fetch,
				// so the view is notified straight away.
				if (args.ObjectLinks == null || args.ObjectLinks.Count == 0)
				{
					await View.AfterBackgroundOperationAsync(args, cancellationToken);
					return;
				}
			}

			try
			{
				// Read before any load so that the edit state is switched off afterwards only if
				// the view had no pending edits to begin with.
				var hasChanges = View.HaveChanges;
				if (Model.FormAccess == null)
				{
					// Passing null for both links loads the full set rather than one pair.
					await TaskBuilder.FromAsync(async ct => await Model.LoadFormAccessAsync(null, null, ct)).RunInViewContext(ViewContext, "Загрузка прав на формы...");
				}
				// Only exactly two links (budget first, organization second) trigger the pair
				// check; any other count skips it. For links [5, 12], the filter is "LINK_BUDGET=5
				// and LINK_ORGANIZATION=12", and zero matching rows means that pair is fetched.
				if(args.ObjectLinks != null && args.ObjectLinks.Count == 2)
				{
                    var budgetLink = args.ObjectLinks[0];
                    var organizationLink = args.ObjectLinks[1];
					//Если выбранной организации/бюджета нет в списке загруженных, то догружаем ее доступы
					if (Model.FormAccess.Select(string.Format("{0}={1} and {2}={3}", "LINK_BUDGET", budgetLink, "LINK_ORGANIZATION", organizationLink)).Length == 0)
					{
						await TaskBuilder.FromAsync(async ct => await Model.LoadFormAccessAsync(budgetLink, organizationLink, ct))
							.RunInViewContext(ViewContext, "Загрузка прав на формы...");
					}
                }

				// Runs only after both possible loads have finished.
				AddDataHandlers();
				if (!hasChanges)
				{
					View.SetEditState(false);
				}
				await View.AfterBackgroundOperationAsync(args, cancellationToken);
			}
			catch (Exception error)
			{
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке прав на формы", error);
			}
		}

		/// <summary>
		/// Reloads the actual column read-only rights on every call with no cache check. Unlike the
		/// other loaders, it does not call AddDataHandlers.
		/// </summary>
		private async Task LoadColumnAccessActualAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
		{
			try
			{
				await TaskBuilder.FromAsync(async ct => await Model.LoadColumnsReadOnlyRightsAsync(ct)).RunInViewContext(ViewContext, "Загрузка актуальных прав на колонки...");
				await View.AfterBackgroundOperationAsync(args, cancellationToken);
			}
			catch (Exception error)
			{
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке актуальных прав на колонки", error);
			}
		}

        /// <summary>
        /// Applies one permit value per form to its table-access row and to all of that row's
        /// column-permission child rows. keyValues maps LINK_FORM to the value to set.
        /// </summary>
        private async Task ChangeRightsToTablesAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
		{
			// A null keyValues means there is nothing to apply, so the method returns without any
			// progress message or view callback.
			if(args.Additional["keyValues"] == null)
			{
				return;
			}
            var keyValues = (Dictionary<int, object>)args.Additional["keyValues"]!;

            try
			{
				await TaskBuilder.FromAction(_ =>
				{
                    // Table 0 holds the per-form access rows and table 1 holds the column
                    // permissions. The relation is the one whose child is table 1, and it is used
                    // to walk from each form row to its columns.
                    var tableAccess = DataSetUtils.GetTable(Model.TablesAndColumnsAccess, 0);
					var table_columnPermission = DataSetUtils.GetTable(Model.TablesAndColumnsAccess, 1);
					var relation = Model.TablesAndColumnsAccess.Relations.Cast<DataRelation>().FirstOrDefault(rel => rel.ChildTable == table_columnPermission);

					foreach (DataRow row in tableAccess.Rows)
					{
						var linkForm = DataSetUtils.GetValue<int>(row, "LINK_FORM");
						// Example: with keyValues {7: true}, the row whose LINK_FORM is 7 gets
						// true in all three ALL_* flags and in IS_PERMIT of each child. A row with
						// LINK_FORM 8 is left as it is.
						if (keyValues.ContainsKey(linkForm))
						{
							var permitValue = keyValues[linkForm];
							// Each field is written only when it differs, so fields that already
							// hold the value are not reassigned.
							if (!row["ALL_COL_PERMIT"].Equals(permitValue))
							{
								row["ALL_COL_PERMIT"] = permitValue;
							}
							if (!row["ALL_ROW_GROUP_PERMIT"].Equals(permitValue))
							{
								row["ALL_ROW_GROUP_PERMIT"] = permitValue;
							}
							if (!row["ALL_ROW_SIDEWALL_PERMIT"].Equals(permitValue))
							{
								row["ALL_ROW_SIDEWALL_PERMIT"] = permitValue;
							}
							// The child rows are copied into an array before the loop that edits
							// them.
							var rows = row.GetChildRows(relation!).ToArray();
							foreach (DataRow item in rows)
							{
								if (!item["IS_PERMIT"].Equals(permitValue))
								{
									item["IS_PERMIT"] = permitValue;
								}
							}
						}
					}
				}).RunInViewContext(ViewContext, "Настройка таблиц...");
			}
			catch (Exception ex)
			{
				ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
			}
		}

		/// <summary>
		/// Same walk as ChangeRightsToTablesAsync, but keyed by LINK_TABLE. Only the child
		/// IS_PERMIT values change, and the parent's ALL_* flags are left alone.
		/// </summary>
		private async Task ChangeRightsToColumnsAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
		{
			if (args.Additional["keyValues"] == null)
			{
				return;
			}
			var keyValues = (Dictionary<int, object>)args.Additional["keyValues"]!;

            try
			{
				await TaskBuilder.FromAction(_ =>
				{
					var tableAccess = DataSetUtils.GetTable(Model.TablesAndColumnsAccess, 0);
					var table_columnPermission = DataSetUtils.GetTable(Model.TablesAndColumnsAccess, 1);
					var relation = Model.TablesAndColumnsAccess.Relations.Cast<DataRelation>().FirstOrDefault(rel => rel.ChildTable == table_columnPermission);

					foreach (DataRow row in tableAccess.Rows)
					{
						var linkTable = DataSetUtils.GetValue<int>(row, "LINK_TABLE");
						if (keyValues.ContainsKey(linkTable))
						{
							var permitValue = keyValues[linkTable];
							var rows = row.GetChildRows(relation!).ToArray();
							foreach (DataRow item in rows)
							{
								if (!item["IS_PERMIT"].Equals(permitValue))
								{
									item["IS_PERMIT"] = permitValue;
								}
							}
						}
					}
				}).RunInViewContext(ViewContext, "Настройка столбцов...");
			}
			catch (Exception ex)
			{
				ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
			}
		}

		/// <summary>
		/// Loads the version list and the organization/budget tree and picks the version to show. A
		/// null or empty ObjectLinks throws here and ends up in the error handler.
		/// </summary>
		private async Task LoadBudgetTreeAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
		{
			try
			{
                var versionLink = args.ObjectLinks[0];

                // The local-admin check runs before the tree is loaded.
                await TaskBuilder.FromAsync(async ct => await Model.CheckLocalAdminAsync(ct)).RunInViewContext(ViewContext, string.Format("Загрузка прав на {0}...", "Дерево организаций и бюджетов".ToLower()));

                var (versions, tree) = await LoadTreeAsync(args, cancellationToken);

                // A version link of 0 means "pick one": the row with the latest DATE supplies its
                // LINK_HISTORY. If there are no version rows, the link stays 0.
                if (versionLink == 0)
                {
                    var lastVersionRow = DataSetUtils.SelectRow(versions, string.Empty, "[DATE] DESC");
                    if (lastVersionRow != null)
                    {
                        versionLink = DataSetUtils.GetValue<int>(lastVersionRow, "LINK_HISTORY");
                    }
                }

                // When rights are loaded but contain no rows, the tree is emptied and a warning is
                // shown. The emptied tree is still stored and passed to the view. A null Rights
                // skips this step.
                if (Model.Rights != null && Model.Rights.Rows.Count == 0)
				{
					tree?.Rows.Clear();
					await ChooseBox.ShowAsync("Нет доступных узлов для редактирования", "Внимание", token: cancellationToken);
				}

                AddDataHandlers();
				// The tree is stored in the model before the view receives it.
				Model.OrganizationsTreeDataTable = tree;
				await View.AfterLoadBudgetTreeAsync(versions, tree, versionLink, cancellationToken);
			}
			catch (Exception error)
			{
				ExceptionUtils.SaveAndShowError(DataSource, error.Message, error);
			}
		}
        /// <summary>
        /// Organization rights are fetched only once, and later calls reuse Model.BudgetTreeAccess.
        /// </summary>
        private async Task LoadBudgetTreeAccessAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                if (Model.BudgetTreeAccess == null)
                {
                    await TaskBuilder.FromAsync(async ct => await Model.LoadOrganizationRightsAsync(ct)).RunInViewContext(ViewContext, string.Format("Дерево организаций и бюджетов. Загрузка прав..."));
                }

                AddDataHandlers();
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception error)
            {
                ExceptionUtils.SaveAndShowError(DataSource, error.Message, error);
            }
        }

        /// <summary>
        /// Actual rights are cached like the other tree loaders, but no data handlers are attached
        /// after loading.
        /// </summary>
        private async Task LoadBudgetTreeActualAccessAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                if (Model.BudgetTreeActualAccess == null)
                {
                    await TaskBuilder.FromAsync(async ct => await Model.LoadOrganizationActualRightsAsync(ct)).RunInViewContext(ViewContext, string.Format("Дерево организаций и бюджетов. Загрузка актуальных прав..."));
                }

                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception error)
            {
                ExceptionUtils.SaveAndShowError(DataSource, error.Message, error);
            }
        }

        /// <summary>
        /// Period rights are fetched only when Model.BudgetTreeAccessPeriod is still null.
        /// </summary>
        private async Task LoadBudgetTreeAccessPeriodAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                if (Model.BudgetTreeAccessPeriod == null)
                {
                    await TaskBuilder.FromAsync(async ct => await Model.LoadOrganizationRightsPeriodAsync(ct)).RunInViewContext(ViewContext, string.Format("Дерево организаций и бюджетов. Загрузка прав..."));
                }

                AddDataHandlers();
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception error)
            {
                ExceptionUtils.SaveAndShowError(DataSource, error.Message, error);
            }
        }

        /// <summary>
        /// Runs on every call with no cache check, then attaches handlers and notifies the view.
        /// </summary>
        private async Task UnmarkOrgsWithHistoryAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                await TaskBuilder.FromAsync(async ct => await Model.UnmarkAllOrgsWithHistoryAsync(ct)).RunInViewContext(ViewContext, string.Format("Дерево организаций и бюджетов. Установка прав..."));

                AddDataHandlers();
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception error)
            {
                ExceptionUtils.SaveAndShowError(DataSource, error.Message, error);
            }
        }
    }
}
