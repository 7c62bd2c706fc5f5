/*
 * Exports the records checked in the view through the model's Export2 on a background command,
 * with progress reported through OnProgress. Completion and failure both clear the EOD temp
 * folder. Only a successful completion shows a message with the save directory and closes the
 * view. A failure is saved and shown as an error.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class DictionaryNewsExportPresenter : BaseSvodSimplePresenter<IDictionaryNewsExportView, DictionaryNewsExportModel>
    {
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

        private void View_DoExport(IBaseDoExportView sender, System.EventArgs args)
        {
            // The identifier is captured before the command starts; its DirectotyToSave is read
            // later, when the message is built.
            var identifier = SimpleModel.OutcomeIdentifier;

            // The arguments are ignored and the result is null; the command returns true and reads
            // View.CheckedLinks itself.
            var context = BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler BgHandler, out object result, object[] arguments) =>
            {
                result = null;
                SimpleModel.Export2(BgHandler, View.CheckedLinks);
                return true;
            });
            context.OnCompleted((s, e) =>
            {
                // Runs before the state check, so the temp folder is cleared for every completion
                // state.
                EODUtils.ClearTempFolder();

                if (e != CompleteState.Success)
                {
                    return;
                }

                ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", identifier.DirectotyToSave),
                                "Экспорт", ChooseBoxButtons.OK, ChooseIcons.Question | ChooseIcons.Info);

                View.CloseView();
            });
            context.OnFailed((s, e) =>
            {
                EODUtils.ClearTempFolder();
                Tasks.SaveAndShowSvodError(e.Message, e);
            });
            context.OnProgress(OnProgress);

            this.BeginBackgroundCommand("Экспорт новости...", context);
        }
    }
}
