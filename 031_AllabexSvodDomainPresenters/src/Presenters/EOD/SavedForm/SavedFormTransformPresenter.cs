/*
 * Provides the default transform step, shown while processing runs. When it opens, it passes the
 * model's outcome to the import or the export main presenter, chosen by the outcome's direction.
 * That presenter's DoNextBrick then continues its script inside this presenter's host container.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views;
using Allabex.Core.EOD.Models;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Core.Views.EOD;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm
{
    [EODScriprtBrick(@"default-transform", @"urn:allabex:svod:eod:transform")]
    public class SavedFormTransformPresenter : SimplePresenter<IDefaultTransformView, SavedFormTransformModel>
    {
        public SavedFormTransformPresenter(SavedFormTransformModel model) : base(model) { }

        /// <summary>
        /// Only the Processing message is replaced with a fixed text; every other message type and
        /// any error are left to the base presenter.
        /// </summary>
        public override string GetBackgroundMessage(Core.DomainControllers.Abstract.Presenters.BackgroundMessageType messageType, Exception error)
        {
            switch (messageType)
            {
                case Core.DomainControllers.Abstract.Presenters.BackgroundMessageType.Processing:
                    return "Обработка";
            }
            return base.GetBackgroundMessage(messageType, error);
        }

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            // The base OnOpened runs first, so ViewContext and the model are set up before the
            // outcome is read from them.
            base.OnOpened(viewState);

            // The outcome is dereferenced without a null check. Any direction other than Import
            // takes the export branch.
            var outcome = SimpleModel.Outcome;
            var containerContext = ViewContext.HostContainer;
            if (outcome.Direction == TransformDirection.Import)
            {
                var importPersenter = ((IBasePresenter)this).ResolveSimplePresenter<Import.SavedFormImportPresenter>();
                var importModel = importPersenter.SimpleModel;
                if (importModel != null)
                {
                    // The import model takes this outcome before DoNextBrick, so the next import
                    // brick continues with the data shaped here.
                    importModel.Outcome = outcome;
                    // The host container is reset by DoNextBrick and then holds the next brick in
                    // place of this one.
                    importPersenter.DoNextBrick(containerContext, new Core.Views.Events.EOD.ProcessBrickEventArgs());
                }
            }
            else
            {
                var exportPersenter = ((IBasePresenter)this).ResolveSimplePresenter<Export.SavedFormExportPresenter>();
                var exportModel = exportPersenter.SimpleModel;
                if (exportModel != null)
                {
                    exportModel.Outcome = outcome;
                    // As in the import branch, the export presenter moves to its next step inside
                    // the same container, using the outcome just assigned.
                    exportPersenter.DoNextBrick(containerContext, new Core.Views.Events.EOD.ProcessBrickEventArgs());
                }
            }
            
        }
    }
}
