/*
 * Runs an import script one step at a time, in the same way as the export presenter but with the
 * import direction. Starting an import gives the model a fresh outcome with one document instance.
 * Each DoNextBrick call then moves the model's CurrentStep cursor through the elements of the
 * ImportScript root and resolves a brick presenter for each element. That brick is either opened
 * inside a host container or run as a background command that writes its result into the event
 * args. Selection requests go to an extender resolved once in the constructor. On closing, the
 * model is cleaned up except in the EipConfigurator application.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EOD;
using Allabex.Core.EOD.DomainControllers.Models;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.Identifiers;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using System.Xml.Linq;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
    [KnownViewContext(FrameType.Modal)]
    public class SavedFormImportPresenter : SimplePresenter<IImportMainView, SavedFormImportModel>
    {
        /// <summary>
        /// Set once in the constructor and used for every selection call, so both overrides below
        /// depend on what the provider returned for this presenter.
        /// </summary>
        private readonly IImportPresenterExtender m_importPresenterExtender;
        public SavedFormImportPresenter(SavedFormImportModel model) : base(model) { m_importPresenterExtender = PresenterProvider.ResolveImportPresenterExtender(this); }

        public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only the relation ID from the selecting args is passed on, together with the current
            // model.
            return m_importPresenterExtender.GetSelectablePresenterKey(SimpleModel, selectingViewArgs.RelationID);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The selected values and modifying context go to the extender together with the
            // model, which the extender may update.
            m_importPresenterExtender.OnValuesSelected(sender, selectedValues, modifyingContext, SimpleModel); ;
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.ImportStart += new ViewEventHandler<IImportMainView, ImportStartEventArgs>(OnImportStart);
            View.ProcessBrick += new ViewEventHandler<IImportMainView, ProcessBrickEventArgs>(OnProcessBrick);
        }

        public override void UnsubscribeFromViewEvents()
        {
            base.UnsubscribeFromViewEvents();
            View.ImportStart -= new ViewEventHandler<IImportMainView, ImportStartEventArgs>(OnImportStart);
            View.ProcessBrick -= new ViewEventHandler<IImportMainView, ProcessBrickEventArgs>(OnProcessBrick);
        }

        /// <summary>
        /// A null container sends DoNextBrick down the background path, so the caller reads the
        /// brick's outcome from args.Result.
        /// </summary>
        public void OnProcessBrick(IImportMainView sender, ProcessBrickEventArgs args)
        {
            DoNextBrick(null, args);
        }

        private void OnImportStart(IImportMainView sender, ImportStartEventArgs args)
        {
            // Replacing the outcome before the first step means no data from an earlier import
            // reaches the new run.
            var outcome = new EodOutcome()
            {
                List = new List<Core.DomainObjects.IRelationalOutcomeSet>() {
					EODDocumentResolver.GetEODDocumentInstance()
				}
            };
            SimpleModel.Outcome = outcome;
            DoNextBrick(args.Container, new Core.Views.Events.EOD.ProcessBrickEventArgs());
        }

        public void DoNextBrick(IHostContainer container, Core.Views.Events.EOD.ProcessBrickEventArgs args)
        {
            // Any running background operation is cancelled, then the container is reset, so the
            // next brick starts in an idle, empty container.
            if (container != null)
            {
                if (container.BackgroundHandler != null)
                {
                    if (container.BackgroundHandler.IsBusy)
                    {
                        container.BackgroundHandler.CancelOperation();
                    }
                }
                container.Reset();
            }

            // With no script loaded the call returns silently and the view stays open.
            if ((SimpleModel == null) || (SimpleModel.ImportScript == null) || (SimpleModel.ImportScript.Root == null))
            {
                return;
            }

            if (SimpleModel.CurrentStep == null)
            {
                // First throws if the root has no child elements. After the script finishes the
                // cursor is null, so a later call starts again here.
                SimpleModel.CurrentStep = SimpleModel.ImportScript.Root.Elements().First();
            }
            else
            {
                // A non-empty Command repeats the current element. Otherwise the cursor moves to
                // the next sibling element; for steps a and b, the calls give a, b, then close.
                if ((args == null) || string.IsNullOrEmpty(args.Command))
                {
                    SimpleModel.CurrentStep = SimpleModel.CurrentStep.NodesAfterSelf().OfType<XElement>().FirstOrDefault();
                }
            }
            // The cursor becomes null once it moves past the last element, and that ends the
            // import.
            if (SimpleModel.CurrentStep == null)
            {
                View.CloseView();
                return;
            }

            View.ShowCurrentStep();
            var presenter = BrickPresenterProvider.ResolveBrickPresenter(SimpleModel.CurrentStep, DataSource, container != null ? new HostContainerContext(container) : new ViewContext());
            // These casts throw unless the identifiers are a BrickIdentifier and an
            // ImportIdentifier. They tag the brick as an import step and tie it to this import.
            var identifier = (BrickIdentifier)(presenter.SimpleModel.OutcomeIdentifier);
            identifier.Direction = TransformDirection.Import;
            identifier.ImportIdentifier = (ImportIdentifier)SimpleModel.OutcomeIdentifier;
            if (container == null)
            {
                // Brick models without IBaseBrickModel are skipped in background mode, though the
                // cursor has already advanced.
                var presenterWrapper = presenter.SimpleModel as IBaseBrickModel;
                if (presenterWrapper != null)
                {
                    var name = SimpleModel.CurrentStep.Name.ToString();
                    // On success args.Result takes the handler's Result; on failure it takes the
                    // CompleteState. Both are skipped if args is null.
                    presenter.BeginBackgroundCommand(name, (new BackgroundHandlerInViewContextBuilder(presenterWrapper.ProcessBrickHandler, args)).OnCompleted((sender2, completeState) =>
                    {
                        if (args != null)
                        {
                            args.Result = ((IBackgroundHandler)sender2).Result;
                        }
                    }).OnFailed((sender2, completeState) =>
                    {
                        if (args != null)
                        {
                            args.Result = completeState;
                        }
                    }));
                }
            }
            else
            {
                // With a container the brick opens inside it, and args is not written.
                presenter.BeginOpen();
            }
        }

        public override void OnClosing()
        {
            // Cleanup is skipped in the EipConfigurator application. base.OnClosing runs in every
            // case, after any cleanup.
            if (Allabex.Core.ApplicationContext.Current.ApplicationType != Core.ApplicationType.EipConfigurator)
            {
                SimpleModel.CleanUp();
            }
            base.OnClosing();
        }

    }
}
