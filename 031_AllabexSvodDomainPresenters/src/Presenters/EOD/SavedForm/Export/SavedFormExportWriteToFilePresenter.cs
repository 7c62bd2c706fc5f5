/*
 * Acts as the write-to-file step of a saved-form export. When its view opens, it copies its own
 * model's Outcome onto the export presenter's model and asks that presenter to run its next brick
 * in this view's host container. On close it reloads the report task list in Host show mode, then
 * runs the base close.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Extensions;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
    [EODScriprtBrick("write-to-file", "urn:allabex:svod:eod:transform")]
    public class SavedFormExportWriteToFilePresenter : BaseSvodSimplePresenter<ISaveView, SavedFormExportWriteToFileModel>
    {
        public SavedFormExportWriteToFilePresenter(SavedFormExportWriteToFileModel model) : base(model)
        {
        }

        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            base.OnOpened(viewState);

            var exportPresenter = this.ResolveSimplePresenter<SavedFormExportPresenter>();

            var Model = exportPresenter.SimpleModel;

            // A null export model skips the hand-off, so the export chain does not move past this
            // step.
            if (Model != null)
            {
                Model.Outcome = this.SimpleModel.Outcome;

                exportPresenter.DoNextBrick(this.ViewContext.HostContainer, new Core.Views.Events.EOD.ProcessBrickEventArgs());
            }
        }

        public override void OnClosed()
        {            
            // Reload comes before base.OnClosed, so the task list refresh uses this presenter's
            // DataSource before the base close runs.
            ReportTaskListPresenter.Reload
             (this.DataSource, Core.Views.Abstract.ViewContext.ViewShowMode.Host);

            base.OnClosed();
        }
    }
}
