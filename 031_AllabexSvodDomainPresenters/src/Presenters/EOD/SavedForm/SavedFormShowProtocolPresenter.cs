/*
 * Shows the HTML protocol of a saved-form import or export and continues the matching chain when
 * the view closes. The EodOutcome's direction picks the parent: TransformDirection.In goes to the
 * import presenter, and any other direction goes to the export presenter. The chosen parent then
 * runs its next brick in the closing view's host container. Opening an object from the protocol
 * opens a saved form in a transparent frame.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.EOD.Models;
using Allabex.Core.Identifiers;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.EOD;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm
{
    [EODScriprtBrick("show-protocol", "urn:allabex:svod:eod:transform")]
    public class SavedFormShowProtocolPresenter : SimplePresenter<ISvodShowProtocolView, SavedFormShowProtocolModel>
    {
        public SavedFormShowProtocolPresenter(SavedFormShowProtocolModel model)
            : base(model)
        {
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.CloseViewUI += CloseViewUI;

            View.OpenObject += protocolView_OpenObject;            
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Handlers are removed before the base unsubscribe, the reverse of the order in which
            // they are added.
            View.CloseViewUI -= CloseViewUI;
            View.OpenObject -= protocolView_OpenObject;

            base.UnsubscribeFromViewEvents();
        }

        public override void OnOpened(IViewState viewState)
        {
            // The view is filled only with the Outcome's HtmlLog text.
            View.SetHTML(SimpleModel.Outcome.HtmlLog);            
        }

        private void CloseViewUI(IShowProtocolView sender, EventArgs args)
        {
            var outcome = this.SimpleModel.Outcome;
            var eodOutcome = outcome.EodOutcome;
            // The host container comes from the view that raised the event, not from this
            // presenter's ViewContext.
            var hostContainer = sender.ViewContext.HostContainer;

            if (eodOutcome.Direction == TransformDirection.In)
            {
                var importPresenter = this.ResolveSimplePresenter<Import.SavedFormImportPresenter>();

                var Model = importPresenter.SimpleModel;

                // In both branches a null parent model means the outcome is not passed on and the
                // chain stops here.
                if (Model != null)
                {
                    Model.Outcome = eodOutcome;

                    importPresenter.DoNextBrick(hostContainer, new Core.Views.Events.EOD.ProcessBrickEventArgs());
                }
            }
            else
            {
                var exportPresenter = this.ResolveSimplePresenter<Export.SavedFormExportPresenter>();

                var Model = exportPresenter.SimpleModel;

                if (Model != null)
                {
                    Model.Outcome = eodOutcome;

                    exportPresenter.DoNextBrick(hostContainer, new Core.Views.Events.EOD.ProcessBrickEventArgs());
                }
            }
        }

        /// <summary>
        /// Resolves a ReportPresenter2 identified by the clicked object's link as SavedFormLink. It
        /// goes in a transparent frame titled "Form: " plus the object's text, and then begins
        /// opening.
        /// </summary>
        private void protocolView_OpenObject(ISvodShowProtocolView sender, OpenImportedObjectEventArgs args)
        {
            var buhgalterLink = args.ObjectLink;
            
            ReportPresenter2 presenter;

            presenter = this.ResolveSimplePresenter<ReportPresenter2>(new ReportIdentifier2()
                    {
                        SavedFormLink = buhgalterLink
                    }, new FrameContext(FrameType.Transparent)
                       {
                           FrameInfo = new FrameInfo()
                           {
                               Text = "Форма: " + args.Text,
                           }
                       });

            presenter.BeginOpen();
        }
    }
}
