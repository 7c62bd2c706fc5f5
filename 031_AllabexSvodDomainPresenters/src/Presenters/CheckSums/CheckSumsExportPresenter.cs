/*
 * Exports the check-sum rules ticked in the view. The DoExport event starts a background command
 * that calls the model's Export2 with the checked links and forwards progress to OnProgress. The
 * temporary folder is cleared whether the command completes or fails. A successful run then tells
 * the user the target directory and closes the view, while a failure is saved and shown as an
 * error.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainControllers.Abstract.Multithreading;


namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class CheckSumsExportPresenter : BaseSvodSimplePresenter<ICheckSumsExportView, CheckSumsExportModel>
    {
        #region Overrides 
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.DoExport += View_DoExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;
            base.UnsubscribeFromViewEvents();
        }
        #endregion
        
        void View_DoExport(IBaseDoExportView sender, System.EventArgs args)
        {
            // The outcome identifier is captured here, and its DirectotyToSave is read later in
            // the completion callback to build the message.
            var identifier = SimpleModel.OutcomeIdentifier;
            BeginBackgroundCommand("Экспорт контрольных соотношений...",
                BghInViewContextBuilder
                    .FromBackgroundCommand((BackgroundCommand)
                        ((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                        {
                            result = null;
                            SimpleModel.Export2(bgHandler, View.CheckedLinks);
                            return true;
                        })).OnCompleted((s2, e2) =>
                        {
                            // Clearing the temp folder happens on every completion state, before
                            // the state is checked.
                            EODUtils.ClearTempFolder();
                            // Only a Success state shows the message and closes the view; any
                            // other completion state leaves the view open.
                            if (e2 == CompleteState.Success)
                            {
                                ChooseBox.Show(
                                    string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}",
                                        identifier.DirectotyToSave), "Экспорт", ChooseBoxButtons.OK,
                                    ChooseIcons.Information);
                                View.CloseView();
                            }
                        })
                        .OnFailed((s3, e3) =>
                        {
                            EODUtils.ClearTempFolder();
                            // The exception's own message is passed where the editor presenter
                            // passes a fixed heading.
                            Tasks.SaveAndShowSvodError(e3.Message, e3);
                        }).OnProgress(OnProgress));
        }
    }
}
