/*
 * Serves as the load-and-check step of a saved-form import. It returns a fixed progress text for
 * the Processing background message and leaves every other message type to the base class. When
 * its view opens, it passes its model's Outcome to the import presenter's model and starts that
 * presenter's next brick in the host container.
 */
using System;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.Views.EOD;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
    [EODScriprtBrick("load-and-check", "urn:allabex:svod:eod:transform")]
    public class SavedFormImportLoadAndCheckPresenter: SimplePresenter<ILoadAndCheckView, 
        SavedFormImportLoadAndCheckModel>
    {
        public SavedFormImportLoadAndCheckPresenter(SavedFormImportLoadAndCheckModel model) 
            : base(model)
        {
        }

        public override string GetBackgroundMessage(Core.DomainControllers.Abstract.Presenters.BackgroundMessageType messageType, Exception error)
        {
            switch (messageType)
            {
                case Core.DomainControllers.Abstract.Presenters.BackgroundMessageType.Processing:
                    // The text means "Syntax check"; any other message type, Error included, falls
                    // through to the base text.
                    return "Синтаксический контроль";
            }

            return base.GetBackgroundMessage(messageType, error);
        }

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            base.OnOpened(viewState);
            var importPresenter = this.ResolveSimplePresenter<SavedFormImportPresenter>();

            var Model = importPresenter.SimpleModel;

            // Without an import model nothing is copied and no further brick starts.
            if (Model != null)
            {
                Model.Outcome = this.SimpleModel.Outcome;

                importPresenter.DoNextBrick(this.ViewContext.HostContainer, 
                    new Core.Views.Events.EOD.ProcessBrickEventArgs());                
            }
        }
    }
}
