/*
 * Test presenter that runs two long model operations in the background. The LongCommand and
 * LongCommand2 view events each start a background command whose title includes the requested
 * delay, and the model call's return value becomes the handler result. On completion, the state is
 * written back into the event args. The result is stored in SimpleModel.LongCommandData when it is
 * a DataSet, and null is stored otherwise. Failures are shown and logged.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class WebTestPresenter : BaseSvodSimplePresenter<IWebTestView, Allabex.Svod.DomainModels.WebTestModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LongCommand += OnLongCommand;
            View.LongCommand2 += OnLongCommand2;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LongCommand -= OnLongCommand;
            View.LongCommand2 -= OnLongCommand2;

            base.UnsubscribeFromViewEvents();
        }

        private void OnLongCommand(IWebTestView sender, LongCommandEventArgs args)
        {
            // The title is the fixed text followed by the delay; for example, a Delay of 5
            // produces a title ending in " 5".
            BeginBackgroundCommand(
                "Выполнение операции длительностью " + args.Delay,
                new BackgroundHandlerInViewContextBuilder(
                    (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                            {
                                                // args is captured by the closure, so the delay
                                                // comes from the same object the view raised.
                                                result = SimpleModel.LongCommand(args.Delay);
                                                return true;
                                            }))
                    .OnCompleted((OnCompletedCommand)((object s, CompleteState e) =>
                                                          {
                                                              // The completion state is written into the view's
                                                              // own args object, so the view can read it there
                                                              // once the command completes.
                                                              args.CompleteState = e;
                                                              // A result that is not a DataSet is stored as null,
                                                              // replacing any earlier data; both commands write to
                                                              // this same property.
                                                              SimpleModel.LongCommandData = ((IBackgroundHandler)s).Result as DataSet;
                                                          }))
                    .OnFailed(OnFailedCommand));
        }

        /// <summary>
        /// Static because it uses no instance state; it only reports the exception message and logs
        /// the exception.
        /// </summary>
        static void OnFailedCommand(object s, System.Exception e)
        {
            ErrorHelper.ShowAndLogError(e.Message, e);
        }

        private void OnLongCommand2(IWebTestView sender, LongCommandEventArgs args)
        {
            BeginBackgroundCommand(
                "Выполнение операции 2 длительностью " + args.Delay,
                new BackgroundHandlerInViewContextBuilder(
                    (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                            {
                                                // Same pattern as the first command, but it calls
                                                // the model's second operation with the same delay.
                                                result = SimpleModel.LongCommand2(args.Delay);
                                                return true;
                                            }))
                    .OnCompleted((OnCompletedCommand)((object s, CompleteState e) =>
                                                          {
                                                              args.CompleteState = e;
                                                              // This overwrites LongCommandData exactly as the
                                                              // first command does, so whichever command finishes
                                                              // last determines the stored data.
                                                              SimpleModel.LongCommandData = ((IBackgroundHandler)s).Result as DataSet;
                                                          }))
                    .OnFailed(OnFailedCommand2));
        }

        static void OnFailedCommand2(object s, System.Exception e)
        {
            ErrorHelper.ShowAndLogError(e.Message, e);
        }
    }
}
