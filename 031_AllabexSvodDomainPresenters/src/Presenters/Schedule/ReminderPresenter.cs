/*
 * Presents a ReminderModel through IReminderView and coordinates the presenters it depends on. On
 * LOAD_HTML_EDITOR it opens the "HTML_EDITOR2" editor embedded in a container supplied by the
 * view. When that editor's outcome opens, it hooks the editor view's events, so a later
 * SYNCHRONIZE from the editor is passed to the reminder view through IHTMLSynchronizeView.Update.
 * The order is LOAD_HTML_EDITOR, then OutcomeOpened, then htmlView_CallHandler. Selection dialogs
 * are chosen by relation ID, and OnValuesSelected writes the picked values into the current
 * DataTable or DataRow before notifying the reminder view.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.Collections;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Views.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Core.Views;
using System.Data;
using Allabex.Core.Configuration;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownViewType(typeof(IReminderView))]
    [KnownModelType(typeof(ReminderModel))]
    public class ReminderPresenter : BaseSvodPresenter
    {
        public ReminderPresenter(string entityID) : base(entityID) { }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "LOAD_HTML_EDITOR":
                    // Expected payload: [0] is the reminder's outcome info, [1] is the host
                    // container for the editor, [2] is the initial HTML text.
                    var outcomeInfo = (BaseViewableOutcomeInfo)((ViewEventArgs<object[]>)e).Data[0];
                    var context = (IHostContainer)((ViewEventArgs<object[]>)e).Data[1];
                    var state = (string)((ViewEventArgs<object[]>)e).Data[2];

                    using (var htmlEditorPresenter = this.ResolvePresenter<HTMLEditorPresenter>("HTML_EDITOR2"))
                    {
                        // Removing before adding leaves at most one subscription of this handler
                        // if the resolved presenter already carries one from an earlier load.
                        htmlEditorPresenter.OutcomeOpened -= htmlEditorPresenter_OutcomeOpened;
                        htmlEditorPresenter.OutcomeOpened += htmlEditorPresenter_OutcomeOpened;
                        // The reminder's outcome identifier goes along with the open.
                        // htmlView_CallHandler later finds the reminder view by looking up
                        // this.Model with the editor view's OutcomeIdentifier.
                        htmlEditorPresenter.Open(new HostContainerContext(context),
                                                 new HTMLMessageViewState(state, EditorPlacement.Embedded),
                                                 outcomeInfo.OutcomeIdentifier);
                    }                    
                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        public override PresenterKey GetSelectablePresenterKey(BaseViewableOutcomeInfo outcomeInfo, SelectingViewEventArgs selectingViewEventArgs)
        {
            // USERS and SENDER both pick from the user list. Any other relation ID, including TASK
            // and TEMPLATE, falls back to ReminderTemplatesPresenter.
            switch (selectingViewEventArgs.RelationID)
            {
                case "USERS":
                case "SENDER":
                    return new PresenterKey(typeof(UserListPresenter));
                default:
                    return new PresenterKey(typeof(ReminderTemplatesPresenter));
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, IOutcomeInfo outcomeInfo)
        {
            // Whatever the relation ID, including ones no case matches and which change no data,
            // the reminder view is always notified afterwards through ISelectedView.Selected.
            switch(modifyingContext.RelationID)
            { 
                case "USERS":
                    // For USERS, Current is the receivers DataTable. Each selected dictionary
                    // appends one new row, mapping TYPE to USER_TYPE and USER to USER_NAME.
                    // Existing rows are not consulted, and an empty selection adds nothing.
                    var currentSource = (DataTable)modifyingContext.Current;

                    foreach (SerializableDictionary<string> selectedValue in selectedValues)
                    {
                        var newRow = currentSource.NewRow();
                        newRow["LINK_USER"] = selectedValue["LINK_USER"];
                        newRow["USER_TYPE"] = selectedValue["TYPE"];
                        newRow["USER_NAME"] = selectedValue["USER"];

                        currentSource.Rows.Add(newRow);
                    }
                    break;
                case "SENDER":
                    // SENDER, TASK and TEMPLATE overwrite columns of the single current row using
                    // only selectedValues[0], so these cases expect at least one selected value.
                    var currentRow = (DataRow)modifyingContext.Current;

                    currentRow["SENDER_LINK_USER"] = selectedValues[0]["LINK_USER"];
                    currentRow["SENDER_NAME"] = selectedValues[0]["USER"];
                    break;
                case "TASK":
                    var taskRow = (DataRow)modifyingContext.Current;

                    // The task's link, form, period type, period number and year are copied
                    // together, so the row always describes one task.
                    taskRow["LINK_TASK"] = selectedValues[0]["LINK_TASK"];
                    taskRow["LINK_FORM"] = selectedValues[0]["LINK_FORM"];
                    taskRow["TASK_PERIOD_TYPE"] = selectedValues[0]["PERIOD_TYPE"];
                    taskRow["TASK_PERIOD_NUMBER"] = selectedValues[0]["PERIOD_NUMBER"];
                    taskRow["TASK_YEAR"] = selectedValues[0]["YEAR"];
                    break;
                case "TEMPLATE":
                    var templateRow = ((DataRow)modifyingContext.Current);

                    templateRow["LINK_MESSAGE"] = selectedValues[0]["LINK_MESSAGE"];
                    templateRow["MESSAGE_CODE"] = selectedValues[0]["CODE"];
                    templateRow["MESSAGE"] = selectedValues[0]["MESSAGE"];
                    break;
            }

            ((ISelectedView)((BaseViewableOutcomeInfo)outcomeInfo).View).Selected(sender, selectedValues, modifyingContext, outcomeInfo);
        }

        private void htmlEditorPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventargs)
        {
            // If the opened outcome has no view, no handler is attached and SYNCHRONIZE from that
            // editor is never relayed.
            var view = ((BaseViewableOutcomeInfo)eventargs.OutcomeInfo).View;

            if (view != null)
            {
                // Removing before adding keeps a reopened editor view from calling
                // htmlView_CallHandler twice per event.
                view.CallHandler -= htmlView_CallHandler;
                view.CallHandler += htmlView_CallHandler;
            }
        }

        private void htmlView_CallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "SYNCHRONIZE":
                    // Example: the editor view reports outcome identifier X. this.Model[X] returns
                    // the reminder's outcome, whose view is cast to IHTMLSynchronizeView and
                    // updated with the editor's HTMLMessageViewState from Data[0].
                    var currentOutcomeInfo = ((IView)sender).OutcomeInfo;
                    var senderOutcomeInfo = this.Model[currentOutcomeInfo.OutcomeIdentifier];

                    ((IHTMLSynchronizeView)((BaseViewableOutcomeInfo)senderOutcomeInfo).View).Update((HTMLMessageViewState)((ViewEventArgs<object[]>)e).Data[0]);
                    break;
            }
        }

        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error, IOutcomeIdentifier outcomeIdentifier)
        {
            switch (messageType)
            {
                // Only Opening gets a reminder-specific text; saving and error messages come from
                // the base presenter.
                case BackgroundMessageType.Opening:
                    return "Загрузка сообщения....";
                default:
                    return base.GetBackgroundMessage(messageType, error, outcomeIdentifier);
            }
        }
    }
}
