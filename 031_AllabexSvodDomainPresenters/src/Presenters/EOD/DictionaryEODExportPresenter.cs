/*
 * Exports the records checked in the view through the model's Export on a background command, with
 * progress through OnProgress. Both completion and failure clear the EOD temp folder. Only a
 * successful completion shows a message naming the target directory and then closes the view. A
 * failure is saved and shown as an error instead.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class DictionaryEODExportPresenter : BaseSvodSimplePresenter<IDictionaryEODExportView, DictionaryEODExportModel>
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
            // The identifier is taken before the command starts, and its DirectotyToSave is read
            // only when the message is shown.
            var identifier = SimpleModel.OutcomeIdentifier;

            // The command ignores its arguments, yields a null result and returns true; the
            // checked links are read from the view inside the command.
            var context = BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler BgHandler, out object result, object[] arguments) =>
            {
                result = null;
                SimpleModel.Export(BgHandler, View.CheckedLinks);
                return true;
            });
            context.OnCompleted((s, e) =>
            {
                // Cleared before the state check, so non-success completions also remove temporary
                // files.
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
                DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
            });
            context.OnProgress(OnProgress);

            this.BeginBackgroundCommand("Экспорт схем...", context);
        }
    }
}
