/*
 * Starts a calculation in the background when the view raises RunCalculateEvent. The model's
 * StartCalculation receives the event parameters as an object array. Its ErrorID is then stored in
 * a local that the completion handler reads. OnSaved is raised from inside the background work,
 * and failures are shown and logged.
 */
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.SavedForm;

using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.UI;
using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    public class ReportSvodCalcPresenter : BaseSvodSimplePresenter<IReportSvodCalcView, ReportSvodCalcModel>
    {
        public override void SubscribeToViewEvents()
        {
            // This handler is attached before the base subscriptions and is detached in the same
            // order.
            View.RunCalculateEvent += OnRunCalculate;
            base.SubscribeToViewEvents();
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.RunCalculateEvent -= OnRunCalculate;
            base.UnsubscribeFromViewEvents();
        }

        private void OnRunCalculate(IReportSvodCalcView sender, ParametrizedEventArgs args)
        {
            // Captured by both lambdas. The background delegate sets it and the completion handler
            // reads it afterwards.
            var resultCode = 0;

            BeginBackgroundCommand("Запуск расчета...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bghandler2, out object result, object[] parameters) =>
            {
                result = null;

                // The event's Params must be an object array, or the cast throws inside the
                // background work.
                var saveResult = SimpleModel.StartCalculation((object[]) args.Params);
                var eventArgs = new SaveCompleteEventArgs { CompleteState = CompleteState.Success, OutcomeInfo = SimpleModel, ViewState = null, SaveResult = saveResult };

                resultCode = saveResult.ErrorID;
                // OnSaved always reports a Success state, even when ErrorID is nonzero.
                OnSaved(sender, eventArgs);
                return true;
            })
                .OnCompleted((sender2, e2) =>
                {
                    // Only a negative code skips the view callback. For example, 0 or 3 is passed
                    // to OnCalculateCompleted, but -1 is not.
                    if (resultCode >= 0)
                    {
                        sender.OnCalculateCompleted(resultCode);
                    }
                })
                .OnFailed(delegate(object sender3, Exception e3)
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));
        }
    }
}
