/*
 * Runs an export script one step at a time. Starting an export gives the model a fresh outcome
 * holding one document instance. Each DoNextBrick call then moves the model's CurrentStep cursor
 * to an element of the ImportScript root and resolves a brick presenter for that element. Given a
 * host container, the brick is opened inside it. Without a container, the brick's
 * ProcessBrickHandler runs as a background command, and its result or failure state is written
 * into the event args. When the elements run out, the view closes.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.Identifiers;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Multithreading;
using System.Xml.Linq;
using Allabex.Core.EOD.DomainControllers.Models;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
    [KnownViewContext(FrameType.Modal)]
    public class SavedFormExportPresenter : SimplePresenter<IExportMainView, SavedFormExportModel>
    {
        public SavedFormExportPresenter(SavedFormExportModel model) : base(model) { }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // Each subscription here is matched in UnsubscribeFromViewEvents; removal with a new
            // delegate works because delegates compare equal by target and method.
            View.ExportStart += new ViewEventHandler<IExportMainView, ExportStartEventArgs>(OnExportStart);
            View.ProcessBrick += new ViewEventHandler<IExportMainView, ProcessBrickEventArgs>(OnProcessBrick);
        }

        public override void UnsubscribeFromViewEvents()
        {
            base.UnsubscribeFromViewEvents();
            View.ExportStart -= new ViewEventHandler<IExportMainView, ExportStartEventArgs>(OnExportStart);
            View.ProcessBrick -= new ViewEventHandler<IExportMainView, ProcessBrickEventArgs>(OnProcessBrick);
        }

        /// <summary>
        /// With a null container, DoNextBrick takes its background path, so the brick's outcome
        /// comes back through args.Result rather than an opened view.
        /// </summary>
        public void OnProcessBrick(IExportMainView sender, ProcessBrickEventArgs args)
        {
            DoNextBrick(null, args);
        }

        private void OnExportStart(IExportMainView sender, ExportStartEventArgs args)
        {
            // The outcome is replaced before the first step, so the script's bricks start from a
            // single new document instead of a previous run's data.
            var outcome = new EodOutcome()
            {
                List = new List<Core.DomainObjects.IRelationalOutcomeSet>() {
					EODDocumentResolver.GetEODDocumentInstance()
				}
            };
            SimpleModel.Outcome = outcome;
            // Passing the start event's container makes the first brick open inside that container
            // rather than run in the background.
            DoNextBrick(args.Container, new Core.Views.Events.EOD.ProcessBrickEventArgs());
        }

        public void DoNextBrick(IHostContainer container, Core.Views.Events.EOD.ProcessBrickEventArgs args)
        {
            // A busy background operation is cancelled before Reset, so the previous brick's work
            // does not keep running into the container of the next one.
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

            // Without a script nothing happens, and the view is left open.
            if ((SimpleModel == null) || (SimpleModel.ImportScript == null) || (SimpleModel.ImportScript.Root == null))
            {
                return;
            }

            if (SimpleModel.CurrentStep == null)
            {
                // First throws if the root has no child elements. A null cursor also means the
                // script restarts here after it has finished and closed.
                SimpleModel.CurrentStep = SimpleModel.ImportScript.Root.Elements().First();
            }
            else
            {
                // A non-empty Command keeps the cursor on the same element, so the step is run
                // again. Null args or an empty Command advance it. For example, with steps a and
                // b, the calls go a, b, then null and the view closes.
                if ((args == null) || string.IsNullOrEmpty(args.Command))
                {
                    // OfType<XElement> skips comments and text between step elements.
                    SimpleModel.CurrentStep = SimpleModel.CurrentStep.NodesAfterSelf().OfType<XElement>().FirstOrDefault();
                }
            }
            if (SimpleModel.CurrentStep == null)
            {
                View.CloseView();
                return;
            }

            View.ShowCurrentStep();
            // The context passed to the brick decides where it appears: inside the given container
            // or in its own view.
            var presenter = BrickPresenterProvider.ResolveBrickPresenter(SimpleModel.CurrentStep, DataSource, container != null ? new HostContainerContext(container) : new ViewContext());
            // Both casts throw if the brick's identifier or this model's identifier is of another
            // type. They mark the brick as an export step and link it to this export's identifier.
            var identifier = (BrickIdentifier)(presenter.SimpleModel.OutcomeIdentifier);
            identifier.Direction = TransformDirection.Export;
            identifier.ImportIdentifier = (ExportIdentifier)SimpleModel.OutcomeIdentifier;
            if (container == null)
            {
                // If the brick model does not implement IBaseBrickModel, nothing runs, yet the
                // cursor has already moved on.
                var presenterWrapper = presenter.SimpleModel as IBaseBrickModel;
                if (presenterWrapper != null)
                {
                    var name = SimpleModel.CurrentStep.Name.ToString();
                    // The step element's name labels the background command. On success
                    // args.Result gets the handler's Result; on failure it gets the CompleteState
                    // itself.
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
                // In container mode nothing is written back to args; the opened brick carries the
                // step forward.
                presenter.BeginOpen();
            }
        }
    }
}
