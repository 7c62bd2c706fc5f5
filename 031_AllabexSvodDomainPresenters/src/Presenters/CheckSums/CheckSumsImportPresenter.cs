/*
 * Runs a check-sum import dialog as two background steps driven by view events. A New event starts
 * the model's Analyze with the string the view sent, and the view then rebinds its grid, told
 * whether the run completed. An Import event starts the model's Import. If that run completes with
 * an SvodSaveResult whose ErrorID is zero, an open CheckSumsPresenter under the key
 * "CHECK_SUMS_BETWEEN_DOCUMENT" shows the result's HTML protocol and reloads, and the dialog
 * closes. Both runs report progress through OnProgress.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    public class CheckSumsImportPresenter : BaseSvodSimplePresenter<ICheckSumsImportView, CheckSumsImportModel>
    {
        /// <summary>
        /// The two handlers attached here must match the two detached in UnsubscribeFromViewEvents.
        /// Otherwise the view keeps references to this presenter and can still raise Import or New
        /// into it after unsubscription.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            View.Import += ViewOnImport;
            View.New += ViewOnNew;
            base.SubscribeToViewEvents();
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.Import -= ViewOnImport;
            View.New -= ViewOnNew;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// The event's string payload is not used here. Import is started with no argument, unlike
        /// ViewOnNew, which passes the view's data to Analyze.
        /// </summary>
        private void ViewOnImport(IBaseSvodImportView sender, ViewEventArgs<string> args)
        {

            BackgroundCommand checksumsCmd = new BackgroundCommand(SimpleModel.Import);
            BeginBackgroundCommand("Импорт контрольных соотношений...",
                                   BghInViewContextBuilder.FromBackgroundCommand(checksumsCmd)
                                                          .OnCompleted((sender2, completeState) =>
                                                                           {
                                                                               // Any state other than Complete ends the callback
                                                                               // with nothing done, so a cancelled or failed import
                                                                               // leaves the dialog open.
                                                                               if (
                                                                                   completeState ==
                                                                                   CompleteState.Complete)
                                                                               {
                                                                                   // The sender is cast directly to BackgroundHandler,
                                                                                   // but the result is read with as. A result of any
                                                                                   // other type becomes null, which fails the check
                                                                                   // below and keeps the dialog open.
                                                                                   var result = ((BackgroundHandler)
                                                                                                 sender2).Result as
                                                                                                SvodSaveResult;
                                                                                   // Only an ErrorID of 0 counts as success. For
                                                                                   // example, a result with ErrorID 5 skips the refresh
                                                                                   // and the close, and the user stays on the import
                                                                                   // view.
                                                                                   if (result != null &&
                                                                                       result.ErrorID == 0)
                                                                                   {
                                                                                       // This checks whether a CheckSumsPresenter under
                                                                                       // this key is present before resolving one. When
                                                                                       // none is present, a successful import just closes
                                                                                       // the dialog.
                                                                                       if (
                                                                                           this.
                                                                                               IsModelPresented
                                                                                               <
                                                                                                   CheckSumsPresenter
                                                                                               >(
                                                                                                   "CHECK_SUMS_BETWEEN_DOCUMENT")
                                                                                           )
                                                                                       {
                                                                                           // The presenter is resolved with this presenter's
                                                                                           // DataSource and the same key, so the list working
                                                                                           // on the same data source receives the protocol.
                                                                                           CheckSumsPresenter
                                                                                               underlyingClientInstanceTypesPresenter =
                                                                                                   DomainProvider
                                                                                                       .
                                                                                                       ResolvePresenter
                                                                                                       <
                                                                                                           CheckSumsPresenter
                                                                                                       >(
                                                                                                           this.
                                                                                                               DataSource,
                                                                                                           "CHECK_SUMS_BETWEEN_DOCUMENT");
                                                                                           if (underlyingClientInstanceTypesPresenter != null && result.ErrorID == 0)
                                                                                           {
                                                                                               // The protocol is shown before the reload is started
                                                                                               // on the same presenter.
                                                                                               underlyingClientInstanceTypesPresenter.View.ShowHtmlProtocol(result.Protocol);
                                                                                               underlyingClientInstanceTypesPresenter.BeginReload();
                                                                                           }
                                                                                       }
                                                                                       // This runs on every successful import, whether or
                                                                                       // not a check-sum list was found and refreshed.
                                                                                       View.CloseView();
                                                                                   }
                                                                               }
                                                                           })
                                                          .OnProgress(new System.ComponentModel.ProgressChangedEventHandler(OnProgress)));
        }
        /// <summary>
        /// Analysis gets e.Data, the string the view supplied with the event, as the background
        /// command's argument.
        /// </summary>
        private void ViewOnNew(IBaseSvodImportView sender, ViewEventArgs<string> e)
        {

            BackgroundCommand analyzeCmd = new BackgroundCommand(SimpleModel.Analyze);
            // The view is accessed with ?. so the completion callback does nothing if the view is
            // gone by then. BindGrid receives true only for Complete and false for any other
            // completion state.
            BeginBackgroundCommand("Анализ файла...",
                                  BghInViewContextBuilder.FromBackgroundCommand(analyzeCmd, e.Data)
                                                         .OnCompleted((sender2, completeState) => View?.
                                                                                                          BindGrid(
                                                                                                              completeState ==
                                                                                                              CompleteState.
                                                                                                                  Complete))
                                                         .OnProgress(
                                                             new System.ComponentModel.ProgressChangedEventHandler(
                                                                 OnProgress)));
        }
    }
}
