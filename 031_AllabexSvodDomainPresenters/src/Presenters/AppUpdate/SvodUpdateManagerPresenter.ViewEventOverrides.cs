/*
 * Handles the update-manager view's events by running model work through TaskBuilder and
 * RunInViewContext, and reporting failures with ExceptionUtils.SaveAndShowError. The script-list
 * and client-version refreshes clear the matching view items and reload them from the model.
 * Move-to-test and server verification pass the rows in Argument1 to the model, and put the view
 * into edit state only when the model returns true. Saving runs SaveItems, then the model's
 * post-save step, then the view's, in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Threading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
    public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
    {
        #region RefreshViewEvent

        protected override async Task OnRefreshViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken cancellationToken)
        {
            // There are two catch layers with the same message. The inner one reports model
            // failures raised inside the background work. The outer one reports failures from
            // building or running that work in the view context.
            try
            {
                await TaskBuilder.FromAsync(async ct =>
                {
                    try
                    {
                        // Existing rows are cleared before the reload, so the list holds only what
                        // the model returns. If the refresh throws, the cleared rows are not put
                        // back.
                        sender.ClearItems();
                        await Model.RefreshViewAsync(ct);
                    }
                    catch (Exception ex)
                    {
                        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки списка скриптов", ex);
                    }
                }).RunInViewContext(ViewContext, "Загрузка списка скриптов...");
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки списка скриптов", ex);
            }
        }

        #endregion
        #region RefreshRequestViewEvent

        protected override async Task OnRefreshRequestViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken cancellationToken)
        {
            try
            {
                await TaskBuilder.FromAsync(async ct =>
                {
                    try
                    {
                        // This is the same clear-then-reload pattern as the script refresh,
                        // applied to the request items through RefreshViewRequestAsync.
                        sender.ClearRequestItems();
                        await Model.RefreshViewRequestAsync(ct);
                    }
                    catch (Exception ex)
                    {
                        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки версий клиента", ex);
                    }
                }).RunInViewContext(ViewContext, "Загрузка версий клиента...");
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки версий клиента", ex);
            }

        }

        #endregion
        #region RefreshHistoryViewEvent

        protected override Task OnRefreshHistoryViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        #endregion
        #region NewCommitViewEvent

        protected override Task OnNewCommitViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        #endregion
        #region MoveToTestViewEvent

        protected override async Task OnMoveToTestViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<IEnumerable<DataRow>, DateTime> args, CancellationToken cancellationToken)
        {
            try
            {
                // The lambda sets this through the closure. It stays false when the model throws,
                // so a failed move never switches on the edit state.
                bool result = false;

                await TaskBuilder.FromAsync(async ct =>
                {
                    try
                    {
                        var items = args.Argument1;
                        result = await Model.MoveToTestAsync(items, ct);
                    }
                    catch (Exception ex)
                    {
                        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка перемещения скриптов", ex);
                    }
                    return result;
                }).RunInViewContext(ViewContext, "Перемещение скриптов...");

                // This is read only after RunInViewContext has been awaited, so it holds the
                // outcome of the finished model call.
                if (result)
                {
                    View.SetEditState(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка перемещения скриптов", ex);
            }

        }

        #endregion
        #region VerifyServerViewEvent

        protected override async Task OnVerifyServerViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<IEnumerable<DataRow>, DateTime> args, CancellationToken cancellationToken)
        {
            try
            {
                // This works like the flag in the move handler: only a true result from
                // VerifyServerAsync enables editing, and an exception leaves it false.
                bool result = false;

                await TaskBuilder.FromAsync(async ct =>
                {
                    try
                    {
                        var items = args.Argument1;
                        result = await Model.VerifyServerAsync(items, ct);
                    }
                    catch (Exception ex)
                    {
                        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка проверки коммитов", ex);
                    }
                }).RunInViewContext(ViewContext, "Проверка коммитов...");

                if (result)
                {
                    View.SetEditState(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка проверки коммитов", ex);
            }

        }

        #endregion

        #region SaveChangesViewEvent

        protected override async Task OnSaveChangesViewAsync(ISvodUpdateManagerView sender, ViewEventArgs<int> args, CancellationToken cancellationToken)
        {
            try
            {
                await TaskBuilder.FromAsync(async (ct) =>
                {
                    // SaveItems is called synchronously inside the view-context work. The awaits
                    // below run only after it returns without throwing.
                    Model.SaveItems();
                }).RunInViewContext(ViewContext, "Сохранение...");
                // The post-save model step uses the handler's own cancellationToken rather than
                // the lambda's ct. It runs outside the view context, before the view is told the
                // save is done.
                await Model.AfterSaveItemsAsync(cancellationToken);
                await View.AfterSaveItemsAsync(null);
            }
            catch (Exception ex)
            {
                // One catch covers all three steps, so a failure in any of them skips every step
                // after it.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка сохранения изменений", ex);
            }
        }
        #endregion
    }
}
