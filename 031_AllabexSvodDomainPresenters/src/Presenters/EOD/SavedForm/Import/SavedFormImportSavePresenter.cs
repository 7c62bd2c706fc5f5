/*
 * Acts as the save step of a saved-form import. It supplies its own texts for the Processing and
 * Error background messages and leaves other types to the base. On open it reads its Outcome
 * before resolving the import presenter, hands that Outcome to the presenter's model and starts
 * the next brick. On close it reloads the report task list, then runs the base close.
 */
using System;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.Views.Events;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
    [EODScriprtBrick("save", "urn:allabex:svod:eod:transform")]
    public class SavedFormImportSavePresenter : BaseSvodSimplePresenter<ISaveView, SavedFormImportSaveModel>
    {
        public SavedFormImportSavePresenter(SavedFormImportSaveModel model) : base(model)
        {
        }

        public override string GetBackgroundMessage(Core.DomainControllers.Abstract.Presenters.BackgroundMessageType messageType, Exception error)
        {
            switch (messageType)
            {
                case Core.DomainControllers.Abstract.Presenters.BackgroundMessageType.Processing:
                    // The two texts mean "Saving" and "An error occurred during saving".
                    return "Сохранение";
                case Core.DomainControllers.Abstract.Presenters.BackgroundMessageType.Error:
                    return "Во время сохранения произошла ошибка";
            }

            return base.GetBackgroundMessage(messageType, error);
        }

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            base.OnOpened(viewState);

            var outcome = this.SimpleModel.Outcome;

            var importPresenter = this.ResolveSimplePresenter<SavedFormImportPresenter>();

            var Model = importPresenter.SimpleModel;

            // A null import model leaves the chain at this step, and the captured outcome is
            // discarded.
            if (Model != null)
            {
                Model.Outcome = outcome;

                importPresenter.DoNextBrick(this.ViewContext.HostContainer, 
                    new Core.Views.Events.EOD.ProcessBrickEventArgs());                
            }
        }

        public override void OnClosed()
        {
            // Unlike the export write step, Reload is called here with DataSource only and no show
            // mode argument.
            Report.TaskList.ReportTaskListPresenter.Reload(this.DataSource);
            base.OnClosed();
        }
    }
}
