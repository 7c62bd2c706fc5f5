/*
 * Keeps the report task list in step with this presenter's check results. After an open or a
 * reload, and only when the entity is one of the two CHECK_SUMS codes, it looks for the task list
 * presenter. If one is found, that presenter refreshes from the server for the saved forms in the
 * check context. The base handler runs afterwards in both cases.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    public partial class ReportCalculationsPresenter
    {

        /// <summary>
        /// При открытии
        /// </summary>
        /// <param name="viewState"></param>
        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            string CurrentCode = SimpleModel.EntityID.Value;
            if (CurrentCode == "CHECK_SUMS_DOCUMENT_INSIDE" || CurrentCode == "CHECK_SUMS_BETWEEN_DOCUMENT")
            {
                var taskList = ReportNavigationPresenter.FindTaskListPresenter();
                if (taskList != null)
                {
                    // This relies on the identifier carrying a CheckKSContext for these entities,
                    // as the one built in OnValuesSelected does; for any other entity code nothing
                    // is refreshed.
                    taskList.UpdateListFromServer(SimpleModel.OriginalIdentifier.CheckKSContext.SavedForms);
                }
            }

            base.OnOpened(viewState);
        }

        /// <summary>
        /// Перегузка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            var CurrentCode = SimpleModel.EntityID.Value;
            if (CurrentCode == "CHECK_SUMS_DOCUMENT_INSIDE" || CurrentCode == "CHECK_SUMS_BETWEEN_DOCUMENT")
            {
                var taskList = ReportNavigationPresenter.FindTaskListPresenter();
                if (taskList != null)
                {
                    // Same refresh as in OnOpened, so the list is updated after every reload and
                    // not only on the first open.
                    taskList.UpdateListFromServer(SimpleModel.OriginalIdentifier.CheckKSContext.SavedForms);
                }
            }

            base.OnReloaded(sender, args);
        }
    }
}
