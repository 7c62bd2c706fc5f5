/*
 * Drives a dictionary import view through two background commands. New runs the model's Analyze on
 * the string carried by the event and then rebinds the view's grid. Import runs the model's
 * Import, and when it gets a save result with no error it shows the protocol in the organizations
 * dictionary view and closes this view.
 */
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class BaseDictionaryImportPresenter : BaseSvodSimplePresenter<IBaseDictionaryImportView, BaseDictionaryImportModel>
    {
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

        private void ViewOnImport(Svod.Views.UI.Abstract.IBaseSvodImportView sender, ViewEventArgs<string> args)
        {
            // The model's Import method serves directly as the command body, and no failure
            // handler is attached to this command.
            BeginBackgroundCommand("Импорт справочников...", BghInViewContextBuilder.FromBackgroundCommand(
                        SimpleModel.Import)
                        .OnCompleted((sender2, completeState) =>
                                         {
                                             if (completeState == CompleteState.Successful)
                                             {
                                                 // Result is cast with as, so a result of any other
                                                 // type becomes null; that case, a nonzero ErrorID,
                                                 // or a state other than Successful all leave the
                                                 // view open with no protocol shown.
                                                 var result = ((BackgroundHandler)sender2).Result as Svod.Utils.Structures.SvodSaveResult;
                                                 if (result != null && result.ErrorID == 0)
                                                 {
                                                     // The protocol goes to the presenter resolved for
                                                     // "DICTIONARY_UCHR" on the same data source; if none
                                                     // is resolved or it has no view, the protocol is
                                                     // skipped but this view still closes.
                                                     var handler = DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(DataSource, "DICTIONARY_UCHR", null, null);
                                                     if (handler != null && handler.View != null)
                                                         handler.View.ShowHtmlProtocol(result.Protocol);
                                                     
                                                     View.CloseView();
                                                 }
                                             }
                                         })
                        .OnProgress(OnProgress));
        }

        private void ViewOnNew(Svod.Views.UI.Abstract.IBaseSvodImportView sender, ViewEventArgs<string> e)
        {
            BeginBackgroundCommand("Анализ файла...", BghInViewContextBuilder.FromBackgroundCommand(
                                                        SimpleModel.Analyze, e.Data)
                    .OnCompleted((sender2, completeState) =>
                                     {
                                         // The null check skips binding when no view is attached
                                         // by the time the analysis completes; BindGrid gets true
                                         // only for Successful and false for any other state.
                                         if (View != null)
                                             View.BindGrid(completeState == CompleteState.Successful);
                                     })
                    .OnProgress(OnProgress));
        }
    }
}
