/*
 * Runs a test in the background when the view raises StartTest. The model does the work on the
 * background handler, and the view shows a chart when the run completes. Failures are saved and
 * shown as errors, and termination asks the model to cancel. Subscription and unsubscription are
 * paired so the handler is attached only while view events are subscribed.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Monads;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.RPN;

namespace Allabex.Svod.DomainPresenters.Presenters.RPN
{
    public class SURTestPresenter : BaseSvodSimplePresenter<ISURTestView, Svod.DomainModels.RPN.SURTestModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.StartTest += ViewOnStartTest;
        }

        private void ViewOnStartTest(ISURTestView sender, StartTestEventArgs args)
        {
            // The work delegate always reports success with a null result; progress reports are
            // forwarded through OnProgress.
            BeginBackgroundCommand("Запуск тестирования",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        SimpleModel.StartTest(bghandler);
                        return true;
                    })
                    .OnCompleted((s2, e2) => { sender.ShowChart(); })
                    .OnFailed((s3, e3) => { Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3); })
                    .OnProgress(OnProgress)
                    .OnTerminate(
                        id =>
                        {
                            // A termination request cancels the model's test and is then reported
                            // as a completed termination.
                            SimpleModel.CancelTest();
                            return TerminationType.Completed;
                        }),
                (ViewContext.OverrideProperties)null);
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.StartTest -= ViewOnStartTest;
            base.UnsubscribeFromViewEvents();
        }
    }


}
