/*
 * Loads the rights data behind the user-administration view: the organization and budget tree,
 * budget-process status-change rights, update periods, actual rights and column rights, plus table
 * setup. Each public method runs its loader through TaskBuilder in ViewContext with a status text,
 * then hands the result to the view through AfterLoadBudgetTreeAsync or
 * AfterBackgroundOperationAsync. Four methods skip loading when the Model already holds the
 * matching table, so repeat calls reuse it. Exceptions raised inside the try blocks go to
 * ExceptionUtils.SaveAndShowError and are not rethrown, so callers get a completed task.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Allabex.Core.Utils;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;


namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public partial class UserPresenter : BaseSvodPresenter<IUserView, DomainModels.Admin.UserModel>
    {
        /// <summary>Загружает данные для дерева видимых организаций и бюджетов</summary>
        /// <param name="args"></param>
        /// <param name="cancellationToken"></param>
        public async Task LoadBudgetAccessTreeAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            try
            {
                // The first object link is the node to preselect, and 0 means no preselection was
                // asked for.
                var selectedNodeId = args.ObjectLinks[0];
                // Drop-down items are loaded before the tree so they are in place before the view
                // receives the tables.
                await TaskBuilder
                    .FromAsync(LoadDropDownItemslAsync).RunInViewContext(ViewContext, "Загрузка прав на " + "Дерево организаций и бюджетов".ToLower() + "...");
                // LoadTreeAsync returns a pair: Item1 is the full tree table and Item2 is the
                // filtered table that the Model keeps.
                var treeLoadResult = await LoadTreeAsync(args, cancellationToken);


                var mainDataTable = treeLoadResult.Item1;
                var filterDataTable = treeLoadResult.Item2;

                // With no preselected node, the newest history entry is chosen instead.
                if (selectedNodeId == 0)
                {
                    // An empty filter with a "[DATE] DESC" sort puts the latest-dated row first.
                    // For example, with two rows dated earlier and later, the later row's
                    // LINK_HISTORY becomes the selected node.
                    var maxHistorySelectQuery = Allabex.Svod.Utils.Utils.DataSetUtils.SelectRow(mainDataTable, string.Empty,
                        "[DATE] DESC");

                    // If no row comes back, or its LINK_HISTORY cannot be read, selectedNodeId
                    // stays 0 because of the GetValue default.
                    if (maxHistorySelectQuery != null)
                        selectedNodeId = Allabex.Svod.Utils.Utils.DataSetUtils.GetValue<int>(maxHistorySelectQuery,
                        "LINK_HISTORY", 0);
                }


                // The warning appears only when Rights is loaded but empty. A null Rights table
                // skips this block entirely.
                if (Model.Rights != null && Model.Rights.Rows.Count == 0)
                {
                    // With no editable nodes, the filtered tree is emptied, but it is still stored
                    // and passed to the view below.
                    filterDataTable?.Rows.Clear();
                    await ChooseBox.ShowAsync("Нет доступных узлов для редактирования"
                        , "Внимание"
                        , ChooseBoxButtons.Ok
                        , ChooseIcons.Warning
                        , cancellationToken);
                }
                AddDataHandlers();
                // The Model keeps the filtered table, not the full one.
                Model.OrganizationsTreeDataTable = filterDataTable;

                await View.AfterLoadBudgetTreeAsync(mainDataTable, filterDataTable, selectedNodeId,
                    cancellationToken);

                // Only these local references are cleared. The tables stay reachable through the
                // Model and the view.
                mainDataTable = null;
                filterDataTable = null;
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }


        /// <summary>
        /// Загружает Права на смену прав участника бюджетного процесса (БП)
        /// </summary>
        /// <param name="args"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task LoadBPMSDivisionsAccessAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            try
			{
                // Rights are fetched only on the first call, and later calls reuse
                // Model.BPMSDivisionsAccess.
                if (Model.BPMSDivisionsAccess == null)
                {
                    await TaskBuilder
                        .FromAsync(LoadBPMSDivisionsAccessAsync).RunInViewContext(ViewContext, "Загрузка прав на смену статусов (БП)...");
                }

                // The visual schema is applied on every call, including when the table was already
                // cached.
                Svod.Utils.Structures.SvodEntityUtils.ConfigureTableByEntity(Model.BPMSDivisionsRightsVisualSchema, Model.BPMSDivisionsAccess);
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
			}
			catch (Exception ex)
			{
				ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
			}
        }


        /// <summary>
        /// Загружает права на дерево организаций и бюджетов
        /// </summary>
        /// <param name="args"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task LoadOrgStructTreeRightAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            try
            {
                // This runs only while BudgetTreeAccess is null, so the data is loaded at most
                // once until the Model field is cleared.
                if (Model.BudgetTreeAccess == null)
                {
                    await TaskBuilder
                        .FromAsync(LoadTreeRightsAsync).RunInViewContext(ViewContext, "Дерево организаций и бюджетов. Загрузка прав...");
                }
                // Data handlers are attached whether the rights were loaded now or earlier.
                AddDataHandlers();
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        /// <summary>
        /// Загружает контрольные точки и прав на дерево организаций и бюджетов
        /// </summary>
        /// <param name="args"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task LoadUpdatePeriodTreeRightAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            try
            {
                // This works like the org-structure loader but is keyed on BudgetTreeAccessPeriod
                // and calls LoadTreePeriodRightsAsync.
                if (Model.BudgetTreeAccessPeriod == null)
                {
                    await TaskBuilder
                        .FromAsync(LoadTreePeriodRightsAsync).RunInViewContext(ViewContext, "Дерево организаций и бюджетов. Загрузка прав...");
                }
                AddDataHandlers();
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        /// <summary>
        /// Загружает актуальные права на дерево организаций и бюджетов
        /// </summary>
        /// <param name="args"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task LoadActualTreeRightAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            try
            {
                // Unlike the two loaders above, this path attaches no data handlers.
                if (Model.BudgetTreeActualAccess == null)
                {
                    await TaskBuilder
                        .FromAsync(LoadTreeActualRightsAsync).RunInViewContext(ViewContext, "Дерево организаций и бюджетов. Загрузка актуальных прав...");
                }
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        /// <summary>Загружает права настроек колонок</summary>
        public async Task LoadColumnTreeRightAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            try
            {
                // Column rights have no cache check and are reloaded on every call.
                await TaskBuilder
                    .FromAsync(LoadColumnRightsAsync).RunInViewContext(ViewContext, "Загрузка актуальных прав на колонки...");
                
				await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                // A fixed message is shown here instead of the exception text.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке актуальных прав на колонки", ex);
            }
        }


        /// <summary>
        /// Настраивает таблицы
        /// </summary>
        public async Task LoadInitializeTableAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = new CancellationToken())
        {
            // Without "keyValues" the method returns silently. The check and the cast below run
            // outside the try block.
            if (args.Additional["keyValues"] == null)
                return;

            // The dictionary maps int keys to the values that InitializeTable uses.
            var keyValues = (Dictionary<int, object>)args.Additional["keyValues"];
            try
            {
                // The synchronous InitializeTable is wrapped with FromAction, and the token passed
                // to the lambda is not used.
                await TaskBuilder
                    .FromAction(token => InitializeTable(keyValues)).RunInViewContext(ViewContext, $"Настройка таблиц...");
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }
    }



}
