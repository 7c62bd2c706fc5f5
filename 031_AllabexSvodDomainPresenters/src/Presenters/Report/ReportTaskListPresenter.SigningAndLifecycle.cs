/*
 * Handles certificate retrieval, sign-data retrieval, saving of signed data and sending of reports
 * to EAIS. It also wires the view's events and keeps the navigation view in step with the task
 * list's lifecycle. Each of the three signing handlers runs its work as a background command that
 * opens a fresh domain instance in a new unit of work and resolves a SavedFormPresenter there. The
 * result is stored in a captured local that the completion callback then passes back to the
 * caller. SubscribeToViewEvents and UnsubscribeFromViewEvents attach and detach the same handlers:
 * base subscription runs first, and base unsubscription runs last.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.SavedForm;
using System.Threading;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {
        /// <summary>
        /// Вызывается после завершения операции пакетного калькулирования и запускает калькулирование конкретного отчёта
        /// </summary>
        private void OnCalculateByMaskCompleted(int savedFormLink, int formLink)
        {
            // The presenter is resolved for the given saved form and form in a task list frame and
            // opened at once; nothing is returned to the caller.
            var presenter =
                DomainProvider.ResolvePresenter<ReportCalculateByMaskPresenter>(DataSource,
                    new ReportCalculateByMaskIdentifier
                    {
                        SavedFormLink = savedFormLink,
                        FormLink = formLink
                    }, new FrameContext(FrameType.TaskList));
            presenter.BeginOpen();
        }

        private void OnShowFilesCompleted(List<int> links)
        {
            // A null or empty list shows an information box and returns, so no group operation is
            // started with nothing to act on.
            if (links == null || links.Count == 0)
            {
                ChooseBox.Show("Нет доступных файлов для просмотра", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }

            // File viewing is routed through the ordinary group operation handler, with operation
            // code "SVOD_FILES" and the received links as the object links.
            OnGroupOperation(View, new ObjectGroupOperationEventArgs(SimpleModel) { OperationCode = "SVOD_FILES", ObjectLinks = links });
        }

        private void View_GetSertificates(IReportTaskListView sender, GetSertificatesEventArgs args)
        {
            // Shared by the background lambda, which assigns it, and the completion callback,
            // which reads it; it stays null if the work never reaches the assignment.
            List<SignedItemSertificat> getSertificatsResult = null;

            BeginBackgroundCommand("Получение сертификатов...",
                                    new BackgroundHandlerInViewContextBuilder(
                                    () =>
                                    {
                                        // The domain instance is created for this background call
                                        // only and is disposed when the block ends, after the
                                        // certificates have been read.
                                        using (var domain = Domain.GetNewInstanceInNewUnitOfWork())
                                        {
                                            var savedformPresenter =
                                                domain.Resolve<SavedFormPresenter>(DataSource,
                                                    new FrameContext(FrameType.TaskList));
                                            getSertificatsResult = savedformPresenter.GetSertificats(args.SavedFormLinks);
                                        }
                                    })
                                    .OnCompleted((obj, handler) => View.SetSertificats(getSertificatsResult)));
        }

        private void View_GetSignData(IReportTaskListView sender, GetSignDataEventArgs args)
        {
            // Same capture pattern as the certificate request: filled on the background side and
            // handed to the view in OnCompleted.
            List<SignDataObject> data = null;

            BeginBackgroundCommand("Получение данных для подписывания...",
                                    new BackgroundHandlerInViewContextBuilder(
                                    () =>
                                    {
                                        // A separate unit of work per request; the resolved
                                        // SavedFormPresenter lives only inside this block.
                                        using (var domain = Domain.GetNewInstanceInNewUnitOfWork())
                                        {
                                            var savedformPresenter =
                                                domain.Resolve<SavedFormPresenter>(DataSource,
                                                    new FrameContext(FrameType.TaskList));
                                            data = savedformPresenter.GetSignDataObjects(args.SavedFormLinks);
                                        }
                                    })
                                    .OnCompleted((obj, handler) => View.SetSignData(data)));
        }

        private void View_SaveSignData(IReportTaskListView sender, SaveSignDataEventArgs args)
        {
            // Holds the saved file data, which is handed back in OnCompleted; it stays null if
            // SaveSigned is never reached.
            FileData saveResult = null;
            BeginBackgroundCommand("Сохранение подписанных данных...",
                                    new BackgroundHandlerInViewContextBuilder(
                                    () =>
                                    {
                                        using (var domain = Domain.GetNewInstanceInNewUnitOfWork())
                                        {
                                            var savedformPresenter =
                                                domain.Resolve<SavedFormPresenter>(DataSource,
                                                    new FrameContext(FrameType.TaskList));
                                            // The signed object from the event args is saved
                                            // through a SavedFormPresenter resolved in the new
                                            // unit of work.
                                            saveResult = savedformPresenter.SaveSigned(args.SignDataObject);
                                        }
                                    })
                                    .OnCompleted((obj, handler) => args.SuccessSave(saveResult)));
        }

        /// <summary>
        /// Отправка отчетов в ЕИАС
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="savedFormLinks">Отправляемые отчеты</param>
        /// <param name="settings">Настройки отправки</param>
        private static void SendReportsTOEAIS(DataSource dataSource, List<int> savedFormLinks, EAISSettings settings)
        {
            // With auto export off, the method returns silently and nothing is logged.
            if (settings.AutoExportToEAIS == false) return;

            // A null or empty EAIS address is logged as an error, and nothing is sent.
            if (string.IsNullOrEmpty(settings.EAISUrl))
            {
                ErrorHelper.LogError("В настройках не указан адрес для отправки в ЕИАС");
                return;
            }

            // The method is static, so the handler works only with its parameters and never with
            // presenter state. Completion does nothing, and a failure both shows and logs the
            // exception message.
            var builder = new BackgroundHandlerBuilder(
                () =>
                {
                    SignAndSend(savedFormLinks, dataSource, settings);
                },
                Guid.NewGuid()
            ).BGHandlerType(BGHandlerTypes.Thread)
                .OnCompleted((s1, args1) => { })
                .OnFailed((s3, e3) => { ErrorHelper.ShowAndLogError(e3.Message, e3); });

            // A fresh ViewContext set to the thread handler type is built just for this operation,
            // because there is no presenter view context here.
            var bhContext = new ViewContext();
            bhContext.BGHandlerType = BGHandlerTypes.Thread;
            // The key is made from a new Guid string, so each call gets its own handler key.
            IBackgroundHandler bh = builder.Build(bhContext, new BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));
            // The operation starts only when the built handler reports ready; otherwise the
            // reports are not sent and nothing is reported.
            if (bh.IsReady)
                bh.ExecuteOperation("Отправка отчетов в ЕИАС МФ РФ...");
        }


        #region events

        private void View_ClearAllFilters(IReportTaskListView sender, ViewEventArgs args)
        {
            // NavigationView is resolved anew on each access, and the null-conditional call skips
            // clearing when no navigation presenter or view is available.
            var view = NavigationView;
            view?.ClearAllFilters();
        }
        #endregion events

        #region Overrides of BaseSimplePresenter<IReportTaskListView,ReportTaskListModel>

        /// <summary>
        /// Настройки, переопределяемые для каждого презентора в отдельности
        /// </summary>
        public override SvodPresenterSettings PresenterSettings
        {
            get
            {
                // A new settings object is built on every read, with AddSaveButtonHandler set to
                // false.
                var presenterSettings = new SvodPresenterSettings() { AddSaveButtonHandler = false };
                return presenterSettings;
            }
        }

        public override void SubscribeToViewEvents()
        {
            // Base handlers are attached before this presenter's own handlers.
            base.SubscribeToViewEvents();

            View.OpenReport2 += OnOpenReport2;
            View.CopyReport += OnCopyReport;
            View.Import += OnImport;
            View.OpenReportReminder += OnOpenReminder;
            View.ActivateNode += OnActivateNode;
            View.ReloadTaskList += OnReloadTaskList;
            View.AfterListLoaded += OnListLoaded;
            View.OpenEntity += OnOpenEntity;
            View.OpenExcelClient += OnOpenExcelClient;

            View.LoadBudgets += OnLoadBudgets;
            View.LoadStatusesRights += OnLoadStatusesRights;
            View.LoadOrganizations += OnLoadOrganizations;
            View.LoadFormTables += OnLoadFormTables;

            View.OpenBatchExport += OnOpenBatchExport;
            View.OpenCacheReports += View_OpenCacheReports;
            View.OpenDelayedReport += View_OpenDelayedReport;
            View.DeleteDelayedReport += View_DeleteDelayedReport;
            View.EditKSRule += View_EditKSRule;
            View.GroupOperation += OnGroupOperation;
            View.SavedFormOperation += View_SavedFormOperation;
            View.LoadSavedFormRights += View_LoadSavedFormRights;
            View.GetCertificates += View_GetSertificates;
            View.GetSignData += View_GetSignData;
            View.SaveSignData += View_SaveSignData;

            View.ClearAllFilters += View_ClearAllFilters;
        }

        /// <summary>
        /// Detaches every handler that SubscribeToViewEvents attached, so a later resubscribe does
        /// not register them twice; the base handlers are detached last.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.CopyReport -= OnCopyReport;
            View.Import -= OnImport;
            View.OpenReportReminder -= OnOpenReminder;
            View.ActivateNode -= OnActivateNode;
            View.ReloadTaskList -= OnReloadTaskList;
            View.AfterListLoaded -= OnListLoaded;
            View.OpenEntity -= OnOpenEntity;
            View.OpenExcelClient -= OnOpenExcelClient;

            View.LoadBudgets -= OnLoadBudgets;
            View.LoadStatusesRights -= OnLoadStatusesRights;
            View.LoadOrganizations -= OnLoadOrganizations;
            View.LoadFormTables -= OnLoadFormTables;

            View.OpenReport2 -= OnOpenReport2;
            View.OpenBatchExport -= OnOpenBatchExport;
            View.OpenCacheReports -= View_OpenCacheReports;
            View.OpenDelayedReport -= View_OpenDelayedReport;
            View.DeleteDelayedReport -= View_DeleteDelayedReport;
            View.EditKSRule -= View_EditKSRule;
            View.GroupOperation -= OnGroupOperation;
            View.SavedFormOperation -= View_SavedFormOperation;
            View.LoadSavedFormRights -= View_LoadSavedFormRights;
            View.GetCertificates -= View_GetSertificates;
            View.GetSignData -= View_GetSignData;
            View.SaveSignData -= View_SaveSignData;

            View.ClearAllFilters -= View_ClearAllFilters;
            base.UnsubscribeFromViewEvents();
        }
        #endregion Overrides of BaseSimplePresenter<IReportTaskListView,ReportTaskListModel>

        #region Properties

        /// <summary>
        /// Not cached: each access calls GetInstance with the current-period navigation mode, so
        /// NavigationView and NavigationModel also resolve on every read.
        /// </summary>
        private ReportNavigationPresenter NavigationPresenter => ReportNavigationPresenter.GetInstance(DataSource,
            ReportNavigationMode.CurrentPeriod);

        private IReportNavigationView NavigationView => NavigationPresenter?.View;

        private ReportNavigationModel NavigationModel => NavigationPresenter?.SimpleModel;
        #endregion Properties

        #region Overrides of BaseSimplePresenter

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            // The navigation view is animated and the model's save data is cleared before the base
            // open logic runs.
            NavigationView?.Animate(false, true);
            SimpleModel.ClearSaveData();
            base.OnOpened(viewState);
        }

        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            // The second argument depends on the show mode: in Immediate mode the call is
            // Animate(false, false), and in any other mode it is Animate(false, true), the same
            // call that OnOpened makes.
            NavigationView?.Animate(false, !Equals(ViewContext.ViewShowMode, ViewShowMode.Immediate));
            SimpleModel.ClearSaveData();
            base.OnReloaded(sender, args);
        }

        public override void OnClosed()
        {
            // Closing the task list also closes the navigation view if one is available.
            NavigationView?.CloseView();
            base.OnClosed();
        }

        protected override void OnBuildFailed(object sender, Exception error)
        {
            // An attempt to unfreeze the navigation presenter is made before base failure
            // handling, so that a failed build does not leave the navigation presenter frozen.
            TryUnFreezeNavigationPresenter();
            base.OnBuildFailed(sender, error);
        }


        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            // Only the Build message is overridden here; for every other message type, the base
            // message is returned.
            switch (messageType)
            {
                case BackgroundMessageType.Build:
                    return "Загрузка списка отчётов...";
            }
            return base.GetBackgroundMessage(messageType, error);
        }
        #endregion Overrides of BaseSimplePresenter
    }
}
