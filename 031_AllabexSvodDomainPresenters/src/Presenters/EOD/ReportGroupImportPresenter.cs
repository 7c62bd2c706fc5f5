/*
 * Presents an import dialog and runs its two actions in the background through the model. The
 * view's New event analyses the file passed in the event data and then tells the view whether to
 * fill its grid. The view's Import event runs the model's import and closes the view only when the
 * returned save result carries no error. The presenter's own handlers are attached before the base
 * subscription and removed before the base unsubscription.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainControllers.Abstract.Multithreaded;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD;


namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class ReportGroupImportPresenter : BaseSvodSimplePresenter<IReportGroupImportView, ReportGroupImportModel>
    {
        #region Методы

        /// <exclude>Исключено из документации по причине заполнения в родительском объекте</exclude>
        public override void SubscribeToViewEvents()
        {
            ((IReportGroupImportView) (View)).Import += ViewOnImport;
            ((IReportGroupImportView) (View)).New += ViewOnNew;
            base.SubscribeToViewEvents();
        }

        /// <exclude>Исключено из документации по причине заполнения в родительском объекте</exclude>
        public override void UnsubscribeFromViewEvents()
        {
            ((IReportGroupImportView) (View)).Import -= ViewOnImport;
            ((IReportGroupImportView) (View)).New -= ViewOnNew;
            base.UnsubscribeFromViewEvents();
        }

        private void ViewOnImport(IBaseSvodImportView sender, ViewEventArgs<string> args)
        {
            // Import passes no parameters, so the event's string data is not used here. The dialog
            // closes only when the command succeeded and its result is an SvodSaveResult with
            // ErrorID 0. A null or differently typed result, or a non-zero ErrorID, leaves the
            // view open so the user can see the outcome.
            BeginBackgroundCommand("Импорт групп форм...", BghInViewContextBuilder.FromBackgroundCommand(SimpleModel.Import).OnCompleted((o, e) =>
                                                                               {                                                              

                                                                                        if (e == CompleteState.Success)
                                                                                        {
                                                                                            SvodSaveResult rs = ((BackgroundHandler) o).Result as SvodSaveResult;
                                                                                            if (rs != null && rs.ErrorID == 0)
                                                                                                View.CloseView();
                                                                                        }
                                                                                    }).OnProgress(OnProgress));
        }

        private void ViewOnNew(IBaseSvodImportView sender, ViewEventArgs<string> e)
        {
            // The event data is passed as the parameter to Analyze. BindGrid gets true only on
            // Success, so any other completion state rebinds with false. The null check skips
            // binding when the view is gone by completion time.
            BeginBackgroundCommand("Анализ файла...", BghInViewContextBuilder.FromBackgroundCommand(SimpleModel.Analyze, e.Data).
                OnCompleted((o, got) => { if (View != null) View.BindGrid(got == CompleteState.Success); }).
                OnProgress(OnProgress));
        }

        #endregion
    }
}
