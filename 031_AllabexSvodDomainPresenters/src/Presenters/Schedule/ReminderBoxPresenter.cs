/*
 * Drives a reminder list: it reloads pages, opens editors, report forms and plans from list
 * actions, and keeps every list it shows in step with reminders being edited in separate windows.
 * The EDIT action subscribes to the reminder editor's opened, saving, saved and closed events.
 * Opening records the reminder link in m_openedLinks and disables its row in each list. Saving
 * notes in m_outcomeNeedToUpdate which lists are affected by added or removed receivers, and saved
 * pushes the new reminder row to each list and clears that map. Closing drops the link and
 * re-enables the row. Frame titles and loading messages depend on the reminder type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Core.Views.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels.Events;
using System.Data;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Collections;
using Allabex.Webservice.Lib;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;

// ==================== Allabex.Svod.DomainPresenters.Presenters.Schedule ==================== //
namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownViewType(typeof(IReminderBoxView))]
    [KnownModelType(typeof(ReminderBoxModel))]
    public class ReminderBoxPresenter : BaseSvodPresenter
    {
        #region fields
        /// <summary>
        /// Links of reminders currently open in an editor window; the opened handler keeps each
        /// link once and the closed handler removes it.
        /// </summary>
        private readonly List<int> m_openedLinks = new List<int>();
        /// <summary>
        /// The key is an outcome's position in Model.OutcomeKeys when a save starts. The saved
        /// handler reads it back by position in this.Outcomes, so the two are matched by index
        /// alone. The value holds the links of reminders whose receiver row for that list's user
        /// was deleted.
        /// </summary>
        private readonly Dictionary<int, List<int>> m_outcomeNeedToUpdate = new Dictionary<int, List<int>>();
        #endregion fields


        #region constructors
        public ReminderBoxPresenter(string entityID) : base(entityID)
        {
        }
        #endregion constructors


        #region SaveEvents
        public override void OnOutcomeSaved(object sender, SaveCompleteEventArgs args)
        {
            // Only a successful save refreshes the view; the base handler runs in every case.
            if (args.CompleteState == CompleteState.Success)
            {
                IReminderBoxView view = (IReminderBoxView)((BaseViewableOutcomeInfo)args.OutcomeInfo).View;
                if (view != null)
                {
                    view.RefreshData();
                }
            }
            base.OnOutcomeSaved(sender, args);
        }
        #endregion SaveEvents

        #region Methods

        #region DefaultViewUICallHandler
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                #region REFRESH
                case "REFRESH":
                    // Data holds the outcome info at index 0, two ints used as flags where nonzero
                    // means true, and the page number. For example, {info, 1, 0, 2} reloads page 2
                    // with IsNew true and IsDisable false.
                    BaseViewableOutcomeInfo info = (BaseViewableOutcomeInfo)((ViewEventArgs<object[]>)e).Data[0];
                    BeginReloadOutcome(info, new ReminderBoxIdentifier
                    {
                        IsNew = ((int)((ViewEventArgs<object[]>)e).Data[1] != 0),
                        IsDisable = ((int)((ViewEventArgs<object[]>)e).Data[2] != 0),
                        PageNumber = (int)((ViewEventArgs<object[]>)e).Data[3]
                    });
                    break;
                #endregion REFRESH
                #region LOAD_HTML_EDITOR
                case "LOAD_HTML_EDITOR":
                    // Index 1 is the host container and index 2 the HTML text, which is shown in
                    // an editor placed as a tip.
                    IHostContainer hostContainer = (IHostContainer)((ViewEventArgs<object[]>)e).Data[1];
                    string htmlMessage = (string)((ViewEventArgs<object[]>)e).Data[2];
                    using (HTMLEditorPresenter editorPresenter = this.ResolvePresenter<HTMLEditorPresenter>("HTML_EDITOR"))
                    {
                        editorPresenter.Open(new HostContainerContext(hostContainer), new HTMLMessageViewState(htmlMessage, EditorPlacement.Tip));                        
                    }
                    break;
                #endregion LOAD_HTML_EDITOR
                #region LOAD_ENTITY
                case "LOAD_ENTITY":
                    {
                        // Data holds the list's outcome info at index 0, the reminder links at
                        // index 1 and the action name at index 2.
                        RelationalOutcomeInfo outcomeInfo = (RelationalOutcomeInfo)(BaseViewableOutcomeInfo)((ViewEventArgs<object[]>)e).Data[0];
                        string communicationType = (string)((ViewEventArgs<object[]>)e).Data[2];
                        List<int> links = (List<int>)((ViewEventArgs<object[]>)e).Data[1];

                        using (var reminderModel = this.Model.ResolveModel<ReminderModel>())
                        {
                            // Each link is loaded through ReminderModel and only its RECEIVERS
                            // table is kept; the Select runs lazily as the loop walks the links.
                            foreach (DataTable reminderRemindersTable in links.Select(link => ((RelationalOutcome)reminderModel.GetOutcomeInfo(new ReminderIdentifier
                            {
                                Link = link
                            }).Outcome).Data.Tables[(int)ReminderModel.Relation.RECEIVERS]))
                            {
                                // Each table is named after the current table count before
                                // copying, so each appended copy gets a unique name: with 3
                                // tables, the copies become "3", "4" and so on. A copy is added
                                // because a DataTable can belong to only one DataSet.
                                reminderRemindersTable.TableName = outcomeInfo.RelationalOutcome.Data.Tables.Count.ToString();
                                outcomeInfo.RelationalOutcome.Data.Tables.Add(reminderRemindersTable.Copy());
                            }
                        }
                        // Receivers are appended for any action name, but only UNLINK and DELETE
                        // ask the view to check them; other names just leave the tables added.
                        switch (communicationType)
                        {
                            #region UNLINK
                            case "UNLINK":
                                ((IReminderBoxView)outcomeInfo.View).CheckUnlink(links);
                                break;
                            #endregion UNLINK
                            #region DELETE
                            case "DELETE":
                                ((IReminderBoxView)outcomeInfo.View).CheckDelete(links);
                                break;
                            #endregion DELETE
                        }
                    }
                    break;
                #endregion LOAD_ENTITY
                #region LOAD_REPORT_FORM
                case "LOAD_REPORT_FORM":
                    int taskLink = (int)((ViewEventArgs<object[]>)e).Data[0];
                    string formName = (string)((ViewEventArgs<object[]>)e).Data[1];
                    // The report opens in a new window titled with the form name, for the task
                    // link given at index 0.
                    FrameContext context = new FrameContext(FrameType.Window)
                    {
                        FrameInfo = new FrameInfo
                        {
                            Text = "Форма: " + formName
                        }
                    };
                    var presenter = this.ResolveSimplePresenter<ReportPresenter2>(new ReportIdentifier2()
                    {
                        SavedFormLink = -1,
                        TaskLink = taskLink
                    }, context);
                    presenter.BeginOpen(new ReportViewState());
                    break;
                #endregion LOAD_REPORT_FORM
                #region LOAD_PLAN
                case "LOAD_PLAN":
                    int planLink = (int)((ViewEventArgs<object[]>)e).Data[0];
                    // The plan editor opens in a new window on the plan link from index 0.
                    using (var presenterPlan = this.ResolvePresenter<PlanEditPresenter>())
                    {
                        presenterPlan.BeginOpen(
                            new FrameContext(FrameType.Window),                                                       
                            new PlanEditIdentifier
                            {
                                Link = planLink
                            });
                    }
                    break;
                #endregion LOAD_PLAN
                #region EDIT
                case "EDIT":
                    int reminderLink = (int)((ViewEventArgs<object[]>)e).Data[1];

                    using (var messageEditPresenter = this.ResolvePresenter<ReminderPresenter>())
                    {
                        // Each handler is removed before being added, so running EDIT again on the
                        // same presenter instance leaves one subscription per event instead of a
                        // growing list that fires repeatedly.
                        messageEditPresenter.OutcomeSaving -= messageEditPresenter_OutcomeSaving;
                        messageEditPresenter.OutcomeSaving += messageEditPresenter_OutcomeSaving;
                        messageEditPresenter.OutcomeSaved -= messageEditPresenter_OutcomeSaved;
                        messageEditPresenter.OutcomeSaved += messageEditPresenter_OutcomeSaved;
                        messageEditPresenter.OutcomeOpened -= messageEditPresenter_OutcomeOpened;
                        messageEditPresenter.OutcomeOpened += messageEditPresenter_OutcomeOpened;
                        messageEditPresenter.OutcomeClosed -= messageEditPresenter_OutcomeClosed;
                        messageEditPresenter.OutcomeClosed += messageEditPresenter_OutcomeClosed;
                        messageEditPresenter.BeginOpen(
                            new FrameContext(FrameType.Window),                            
                            new ReminderIdentifier
                            {
                                Link = reminderLink
                            });
                    }
                    break;
                #endregion EDIT
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }
        #endregion

        #region UpdateData
        /// <summary>
        /// Disables the row of every reminder currently open for editing in the given view, which
        /// must be an IUpdateListView.
        /// </summary>
        public void DisableOpenedMessages(IOutcomeInfo outcomeInfo)
        {
            foreach (int openedLink in m_openedLinks)
            {
                ((IUpdateListView)((BaseViewableOutcomeInfo)outcomeInfo).View).DisableRowWithLink(openedLink, true);
            }
        }
        
        private void messageEditPresenter_OutcomeSaving(object sender, OutcomeProcessingEventArgs eventargs)
        {
            // index counts outcomes in Model.OutcomeKeys order and advances for every outcome,
            // matched or not, so it lines up with the position used by the saved handler.
            int index = 0;
            // GetChanges returns only the added and deleted receiver rows, or null when there are
            // none, in which case nothing is recorded for this save.
            DataTable dataTable = ((RelationalOutcome)eventargs.OutcomeInfo.Outcome).Data.Tables[(int)ReminderModel.Relation.RECEIVERS].GetChanges(DataRowState.Added | DataRowState.Deleted);
            if (dataTable == null)
            {
                return;
            }
            foreach (ModelOutcomeInfoKey outcomeKey in this.Model.OutcomeKeys)
            {
                ReminderBoxIdentifier reminderBoxIdentifier = (ReminderBoxIdentifier)outcomeKey.OutcomeID;
                // A receiver row matches a list when its user link equals the list's ParentLink.
                // Deleted rows are read through the Original version because their current values
                // can no longer be read. Lists without a ParentLink match nothing.
                foreach (DataRow dataRow in dataTable.Rows.Cast<DataRow>().Where(row => reminderBoxIdentifier.ParentLink != null && reminderBoxIdentifier.ParentLink.Value
                    == (int)(row.RowState == DataRowState.Added ? row["LINK_USER"] : row["LINK_USER", DataRowVersion.Original])))
                {
                    // Any match, added or deleted, creates an entry so the saved handler passes
                    // the receivers table, but only deleted rows add a reminder link. For example,
                    // a list at position 1 with ParentLink 7 and a deleted receiver for user 7 on
                    // reminder 42 yields {1: [42]}; an added receiver alone yields {1: []}.
                    if (!m_outcomeNeedToUpdate.ContainsKey(index))
                    {
                        m_outcomeNeedToUpdate.Add(index, new List<int>());
                    }
                    if (dataRow.RowState == DataRowState.Deleted)
                    {
                        m_outcomeNeedToUpdate[index].Add((int)dataRow["LINK_REMINDER", DataRowVersion.Original]);
                    }
                }
                index++;
            }
        }

        void messageEditPresenter_OutcomeClosed(object sender, OutcomeEventArgs eventargs)
        {
            // The closed reminder is no longer open, so its row is re-enabled in each shown list.
            // When the editor's data has a reminder row, that first row is pushed to the list
            // without receiver changes.
            int link = ((ReminderIdentifier)eventargs.OutcomeInfo.OutcomeIdentifier).Link;
            if (m_openedLinks.Contains(link))
            {
                m_openedLinks.Remove(link);
            }
            foreach (BaseViewableOutcomeInfo info in this.Outcomes)
            {
                IUpdateListView view = (IUpdateListView)info.View;
                if (view == null)
                {
                    continue;
                }
                view.DisableRowWithLink(link, false);
                if (((RelationalOutcome)eventargs.OutcomeInfo.Outcome).Data.Tables[(int)ReminderModel.Relation.REMINDERS].Rows.Count > 0)
                {
                    DataRow currentRow = ((RelationalOutcome)eventargs.OutcomeInfo.Outcome).Data.Tables[(int)ReminderModel.Relation.REMINDERS].Rows[0];
                    view.UpdateData(currentRow, null, null);
                }
            }
        }

        void messageEditPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventargs)
        {
            // The Contains check keeps the link once even if the same reminder is opened twice;
            // only outcomes whose view is an IUpdateListView have the row disabled.
            int link = ((ReminderIdentifier)eventargs.OutcomeInfo.OutcomeIdentifier).Link;
            if (!m_openedLinks.Contains(link))
            {
                m_openedLinks.Add(link);
            }
            foreach (var view in this.Outcomes.Where(o => o.View != null).Select(o => o.View).OfType<IUpdateListView>())
            {
                view.DisableRowWithLink(link, true);
            }
        }

        private void messageEditPresenter_OutcomeSaved(object sender, OutcomeProcessedEventArgs eventargs)
        {
            // Each shown list gets the first REMINDERS row of the saved reminder. The receivers
            // table and removed links go only to lists recorded when the save started; other lists
            // get null.
            DataTableCollection tableCollection = ((RelationalOutcome)eventargs.OutcomeInfo.Outcome).Data.Tables;
            int index = 0;
            foreach (BaseViewableOutcomeInfo info in this.Outcomes)
            {
                if (info.View != null)
                {
                    ((IUpdateListView)info.View).UpdateData(tableCollection[(int)ReminderModel.Relation.REMINDERS].Rows[0],
                        m_outcomeNeedToUpdate.ContainsKey(index) ? tableCollection[(int)ReminderModel.Relation.RECEIVERS] : null,
                        m_outcomeNeedToUpdate.ContainsKey(index) ? m_outcomeNeedToUpdate[index] : null);
                }
                // index advances for lists without a view too, keeping positions aligned with
                // those recorded in the saving handler.
                index++;
            }
            // Clearing the map makes the next save start from an empty record.
            m_outcomeNeedToUpdate.Clear();
        }
        #endregion

        #region GetBackgroundMessage
        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error, IOutcomeIdentifier outcomeIdentifier)
        {
            // Only reloading messages for form, incoming and personal boxes are customised, naming
            // the form for form boxes and the user otherwise. Any other type or message falls
            // through to the base message.
            ReminderBoxIdentifier reminderBoxIdentifier = (ReminderBoxIdentifier)outcomeIdentifier;
            string reminderBoxName = reminderBoxIdentifier.Name;
            switch (messageType)
            {
                case BackgroundMessageType.ReloadingView:
                    switch (reminderBoxIdentifier.ReminderType)
                    {
                        case ReminderType.Form:
                            return "Загрузка напоминаний для формы " + reminderBoxName;
                        case ReminderType.Incoming:
                        case ReminderType.Personal:
                            return "Загрузка напоминаний для пользователя " + reminderBoxName;
                    }
                    break;
            }
            return base.GetBackgroundMessage(messageType, error, outcomeIdentifier);
        }
        #endregion GetBackgroundMessage

        #region GetViewContextOverride
        public override ViewContext.OverrideProperties GetViewContextOverride(IOutcomeIdentifier outcomeIdentifier, ViewContextIdentifier viewContextID)
        {
            var key = MakeFrameKey(outcomeIdentifier, viewContextID);
            var info = FrameProvider.ResolveFrameInfo<IReminderBoxView>(key);
            ReminderBoxIdentifier reminderBoxIdentifier = (ReminderBoxIdentifier)outcomeIdentifier;
            string reminderBoxName = reminderBoxIdentifier.Name;
            // Form and personal boxes append the box name to the resolved frame title, incoming
            // boxes replace it with a fixed title, and other types keep the title as resolved.
            switch (reminderBoxIdentifier.ReminderType)
            {
                case ReminderType.Form:
                    info.Text = info.Text + reminderBoxName;
                    break;
                case ReminderType.Incoming:
                    info.Text = "Мои напоминания: входящие";
                    break;
                case ReminderType.Personal:
                    info.Text = info.Text + reminderBoxName;
                    break;
            }
            return new ViewContext.OverrideProperties
            {
                FrameInfo = info
            };
        }
        #endregion GetViewContextOverride

        #endregion
    }
}
