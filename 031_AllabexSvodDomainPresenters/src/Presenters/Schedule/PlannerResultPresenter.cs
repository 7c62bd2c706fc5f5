namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    using System;
    using System.Data;
    using Allabex.Core.DomainControllers.Abstract;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Models;
    using Allabex.Core.DomainModels.Events;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.Objects;
    using Allabex.Svod.DomainModels.Schedule;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Schedule;
    using Allabex.Core.Views;
    using Allabex.Svod.Utils;
    using Allabex.Core.Views.Abstract;
    using Allabex.Core.DomainControllers.Abstract.Events;
    using Allabex.Svod.Views.ViewStates;

    /// <summary>
    ///     Обработчик вызовов от формы планировщика ("Планирование ГП и КПД").
    /// </summary>
    [KnownModelType(typeof(PlannerResultModel))]
    [KnownViewType(typeof(IPlannerResultView))]
    public class PlannerResultPresenter : BaseSvodPresenter
    {
        /// <summary>
        ///     Счетчик количества открытых родительских окон для формы редактирования период.
        /// </summary>
        int m_editCounter;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PlannerResultPresenter"/> class.
        /// </summary>
        /// <param name="entityID">The entity id.</param>
        public PlannerResultPresenter(string entityID)
            : base(entityID)
        {
        }

        /// <summary>
        ///     Gets the background message.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        /// <param name="error">The error.</param>
        /// <param name="outcomeIdentifier">The outcome identifier.</param>
        /// <returns></returns>
        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error, IOutcomeIdentifier outcomeIdentifier)
        {
            // Only the loading message is customised here; every other message type and any error
            // text comes from the base presenter.
            switch (messageType)
            {
                case BackgroundMessageType.Loading:
                    // Environment.NewLine splits the loading text over two lines, with the planner
                    // name on the second line.
                    return string.Format("Загрузка{0}планировщика...", Environment.NewLine);

                default:
                    return base.GetBackgroundMessage(messageType, error, outcomeIdentifier);
            }
        }

        /// <summary>
        ///     Defaults the view UI call handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Allabex.Core.Views.Events.ViewEventArgs2"/> instance containing the event data.</param>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "LOAD_PLAN":
                    // The presenter is disposed as soon as BeginOpen returns, so the handlers
                    // below must stay subscribed to the resolved instance and not to this scope.
                    using (var planEditPresenter = this.ResolvePresenter<PlanEditPresenter>())
                    {
                        // Removing each handler before adding it keeps a presenter that is
                        // resolved again from firing the same handler twice on every repeated
                        // LOAD_PLAN.
                        planEditPresenter.OutcomeOpened -= this.planEditPresenter_OutcomeOpened;
                        planEditPresenter.OutcomeOpened += this.planEditPresenter_OutcomeOpened;

                        planEditPresenter.OutcomeClosed -= this.planEditPresenter_OutcomeClosed;
                        planEditPresenter.OutcomeClosed += this.planEditPresenter_OutcomeClosed;

                        planEditPresenter.OutcomeSaved -= this.planEditPresenter_OutcomeSaved;
                        planEditPresenter.OutcomeSaved += this.planEditPresenter_OutcomeSaved;

                        // The first item of e.Data must be the DataRow of the selected planner
                        // row, and its LINK_SCHEDULER column must hold a boxed int, or the casts
                        // throw.
                        var currentGroup = (DataRow)e.Data[0];
                        var groupId = (int)currentGroup["LINK_SCHEDULER"];
                        // The whole row goes into EditViewState so the editor can start from the
                        // list data, while only the link goes into the identifier.
                        planEditPresenter.BeginOpen(
                            new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.MDIChild),
                            new EditViewState(currentGroup),
                            new PlanEditIdentifier
                            {
                                Link = groupId
                            });
                    }

                    break;

                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        /// <summary>
        ///     Обработчик события после сохранения группы.
        /// </summary>
        /// <param name="sender">
        ///     Тот, кто инициировал вызов.
        /// </param>
        /// <param name="eventargs">
        ///     Параметры инициированного события.
        /// </param>
        void planEditPresenter_OutcomeSaved(object sender, OutcomeProcessedEventArgs eventargs)
        {
            // The saved outcome must hold a tabScheduler table with at least one row; only its
            // first row is pushed back into the list.
            var groupData = ((RelationalOutcome)eventargs.OutcomeInfo.Outcome).Data.Tables["tabScheduler"].Rows[0];
            // Like the close handler, this one skips the update if the planner view is already
            // gone or is not an IUpdateListView.
            var viewInfo = this.SingleOutcomeInfo();
            var currentView = viewInfo != null ? viewInfo.View as IUpdateListView : null;
            if (currentView != null)
            {
                currentView.UpdateData(groupData, null);
            }
        }

        /// <summary>
        ///     Обработчик события после открытия формы редактирования периода.
        /// </summary>
        /// <param name="sender">
        ///     Тот, кто инициировал вызов.
        /// </param>
        /// <param name="eventargs">
        ///     Параметры инициированного события.
        /// </param>
        void planEditPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventargs)
        {
            // The counter rises once for each opened editor and falls once for each closed one. It
            // is only changed here and in the close handler.
            ++this.m_editCounter;
            var planId = ((PlanEditIdentifier)eventargs.OutcomeInfo.OutcomeIdentifier).Link;
            var viewInfo = this.SingleOutcomeInfo();
            if (viewInfo != null)
            {
                var view = (IUpdateListView)viewInfo.View;
                // The row stays disabled while its editor is open, so the same period cannot be
                // edited from two places at once.
                view.DisableRowWithLink(planId);
            }
        }

        /// <summary>
        ///     Обработчик события после закрытия формы редактирования периода.
        /// </summary>
        /// <param name="sender">
        ///     Тот, кто инициировал вызов.
        /// </param>
        /// <param name="eventargs">
        ///     Параметры инициированного события.
        /// </param>
        void planEditPresenter_OutcomeClosed(object sender, OutcomeEventArgs eventargs)
        {
            // This undoes the increment made when the editor opened, so the count returns to zero
            // once every editor has closed.
            --this.m_editCounter;
            var planId = ((PlanEditIdentifier)eventargs.OutcomeInfo.OutcomeIdentifier).Link;
            var viewInfo = this.SingleOutcomeInfo();
            if (viewInfo != null)
            {
                // Here the view is checked with "as" because the planner view may have closed
                // first or may not support row updates.
                var view = viewInfo.View as IUpdateListView;
                if (view != null)
                {
                    // The row is re-enabled before it is refreshed, so the row is usable again
                    // even if the refresh below throws.
                    view.DisableRowWithLink(planId, false);
                    // The row is refreshed from the editor's outcome even when nothing was saved,
                    // so any reload made by the editor shows up in the list.
                    var groupData = ((RelationalOutcome)eventargs.OutcomeInfo.Outcome).Data.Tables["tabScheduler"].Rows[0];
                    var currentView = view;
                    currentView.UpdateData(groupData, null);
                }
            }
        }
    }
}
