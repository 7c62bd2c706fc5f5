/*
 * Opens the consolidation protocol tab and notifies the presenter that started the consolidation
 * once the tab is open. Svod resolves this presenter with a fresh identifier and, on the desktop
 * client only, stores the caller in ParentPresenter. OnOpened then uses that reference either to
 * reload task lists or to tell a saved form presenter that the consolidation has finished.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    /// <summary>
    /// Представление протокола свода
    /// </summary>
    public class SavedFormSvodPresenter : BaseDictionaryPresenterTemplate<ISavedFormSvodView, SavedFormSvodModel>
    {
        /// <summary>
        /// Stays null on a web client, so OnOpened notifies no one there.
        /// </summary>
        public ISimplePresenter ParentPresenter { get; set; }

        public static void Svod(ISimplePresenter presenter, SvodCalculationContext svodCalculationContext)
        {
            // A new Guid on each call gives every consolidation its own identifier.
            var identifier = new SavedFormSvodIdentifier
                {
                    CalculationContext = svodCalculationContext,
                    ShowAsHtml = true,
                    Guid = Guid.NewGuid()
                };

            var frameContext = new FrameContext(FrameType.TabFrame)
            {
                Text = "Протокол свода",
                FrameInfo = new FrameInfo
                {
                    Icon = ResourceProvider.LoadIconFromImage("svod"),
                    Text = "Протокол свода"
                }
            };

            var svodPresenter = DomainProvider.ResolvePresenter<SavedFormSvodPresenter>(svodCalculationContext.DataSource, identifier, frameContext);
            if (!SvodApplication.IsWebClient)
            {
                //запоминаем презентер, из которого вызвали фоновую команду свода
                svodPresenter.ParentPresenter = presenter;
            }
            
            svodPresenter.BeginOpen(null, null);
        }

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            // Notification happens only after the base open logic has run.
            base.OnOpened(viewState);

            if (ParentPresenter != null)
            {
                // A caller whose model is a task list model triggers the task list auto reload; a
                // saved form presenter is told through OnSvodCompleted; any other caller is left
                // alone.
                if (ParentPresenter.SimpleModel is IReportTaskListModel)
                {
                    ReportTaskListPresenter.AutoReload(ViewShowMode.Opened);
                }
                else if (ParentPresenter is ISavedFormPresenter)
                {
                    ((ISavedFormPresenter)ParentPresenter).OnSvodCompleted();
                }
            }
        }
    }
}
