/*
 * Refreshes performance statistics when the view asks for it. The UpdateStatistics event starts a
 * background command that fills the model from the view's Options. The view is told to show the
 * data only after that command completes, and failures are shown and logged. The handler is
 * attached after the base subscriptions and detached before them.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;
using System;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class SvodWebPerfomanceMonitorPresenter : BaseSvodSimplePresenter<ISvodWebPerfomanceMonitorView, SvodWebPerfomanceMonitorModel>
    {
        #region Жизненный цикл презентера

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.UpdateStatistics += View_UpdateStatistics;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.UpdateStatistics -= View_UpdateStatistics;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region События View

        private void View_UpdateStatistics(ISvodWebPerfomanceMonitorView sender, ViewEventArgs args)
        {
            BeginBackgroundCommand(
                "Обновление статистики",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // Options are read from the view that raised the event. ShowData is left
                        // to OnCompleted, so it runs only after FillData has returned without an
                        // exception.
                        SimpleModel.FillData(sender.Options);
                        return true;
                    })
                    .OnCompleted((object s2, CompleteState e2) => { View.ShowData(); })
                    .OnFailed((object s3, Exception e3) => { ErrorHelper.ShowAndLogError(e3.Message, e3); })
            );
        }

        #endregion
    }
}
