/*
 * Edits one task scheduler node, either a category or a task, in a tabbed dialog. Draw takes a
 * TaskSchedulerWizardViewState and stores its node, node data, available task types, parent node,
 * inherited triggers and host name in fields. It then fills the task type combo, the general
 * fields, the trigger grid and the event log grid. Trigger create and edit, and loading of a
 * task's parameter panel, are handed to the controller through FireViewEvent; trigger removal
 * calls TaskScheduler directly and then rebuilds the grid. OK copies the edits into the node data,
 * rebuilds its trigger filter and fires SAVE or CREATE, so Draw must run before any handler or
 * RefreshView.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Views.UI.TaskScheduler;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Tasks;
using System.Reflection;
using Allabex.Core.MonoViews.Forms;
using System.Drawing;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using System.Security.Principal;
using System.Data;
using Allabex.Core.Configuration;
using System.Linq;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;
using Misc = Allabex.Core.MonoControls.Misc;
using MonoWinTabControl = Allabex.Core.MonoControls.MonoWinTabControl;
using MonoGtkEditors = Allabex.Core.MonoControls.MonoGtkEditors;
namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
    /// <summary>
    /// Окно работы с категориями/задачами планировщика заданий
    /// </summary>
    public class TaskWizardViewUI : NestedFormViewScaledByFont, ITaskWizardView
    {
        /// <summary>
        /// Owns the event log toolbars manager, which is created with this container; Dispose
        /// releases it.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Backing table of the trigger grid with columns TRIGGER, INHERITED, INCLUDED and
        /// DESCRIPTION. UpdateTriggerList rebuilds it in full, and FillTriggerFilter reads it back.
        /// </summary>
        private DataTable m_triggerList;
        /// <summary>
        /// Backing table of the event log grid. Each row keeps the source event object in its EVENT
        /// column so the detail dialog can be opened on double click.
        /// </summary>
        private DataTable m_eventLog;
        /// <summary>
        /// Null when a new node is being created. In that case the Log tab is hidden, trigger
        /// removal edits m_nodeData in memory, and OK fires CREATE instead of SAVE.
        /// </summary>
        private Allabex.Core.Tree.INode<Allabex.Core.Tasks.NodeData> m_node;
        /// <summary>
        /// Edited in place: TaskID, name, description, flags and TriggerFilter are written into
        /// this object before it is sent with SAVE or CREATE.
        /// </summary>
        private TaskNodeData m_nodeData;
        private Dictionary<TaskSchedulerAttribute, TaskInfo> m_scheduledTasks;
        /// <summary>
        /// Trigger types the selected task type accepts. It is set only when FillScheduledTasks
        /// selects a type, and while it is null every inherited trigger is classed UNSUPPORTED.
        /// </summary>
        private Type[] m_supportTriggers;
        private Allabex.Core.Tree.INode<Allabex.Core.Tasks.NodeData> m_parentNode;
        /// <summary>
        /// Triggers that come from ancestor categories. They are listed above the node's own
        /// triggers and can't be edited or removed here.
        /// </summary>
        private List<BaseTrigger> m_inheritedTriggers;
        private string m_hostName;
        /// <summary>
        /// True when m_hostName is non-empty. It selects the remote calls for trigger removal and,
        /// for users who are not general admins, disables OK and log clearing.
        /// </summary>
        private bool m_remoteConnection;

        private Controls.KSPanel ksPanel1;
        private Misc.MonoButton utbOK;
        private MonoWinTabControl.MonoTabControl ultraTabControl;
        private MonoWinTabControl.MonoTabPageControl ultraTabSharedControlsPage1;
        private MonoWinTabControl.MonoTabPageControl ultraTabPageControl1;
        private MonoWinTabControl.MonoTabPageControl ultraTabPageControl2;
        private MonoWinTabControl.MonoTabPageControl ultraTabPageControl3;
        private MonoWinTabControl.MonoTabPageControl ultraTabPageControl4;
        private Misc.MonoButton utbCancel;
        private Misc.MonoButton ubCreateTrigger;
        private MonoGridControl ugTriggerList;
        private MonoLabel ultraLabel1;
        private Misc.MonoButton ubRemoveTrigger;
        private Misc.MonoButton ubChangeTrigger;
        private MonoLabel ultraLabel2;
        private MonoGridControl ugEventLog;
        private MonoPanel ultraTabPageControl4_Fill_Panel;
        private ToolbarsDockArea _ultraTabPageControl4_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmEventLog;
        private ToolbarsDockArea _ultraTabPageControl4_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ultraTabPageControl4_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ultraTabPageControl4_Toolbars_Dock_Area_Top;
        private MonoGtkEditors.MonoCheckEditor uceTaskEnabled;
        private Misc.MonoGroupBox ugbTaskInfo;
        private MonoGtkEditors.MonoCheckEditor uceAllowPerformTask;
        private MonoLabel ultraLabel6;
        private MonoLabel ultraLabel7;
        private MonoGtkEditors.MonoComboEditor uceType;
        private MonoLabel ultraLabel8;
        private MonoGtkEditors.MonoTextEditor uteDescription;
        private MonoGtkEditors.MonoTextEditor uteName;
        private Allabex.Core.MonoViews.Abstract.MonoHostContainer.MonoHostContainer winHostContainer;

        /// <summary>
        /// InitializeComponent must run first, because CreateTriggerList and CreateEventLog bind
        /// grids it creates, and the toolbar image is looked up by the tool key "btnClean".
        /// </summary>
        public TaskWizardViewUI()
            : base()
        {
            InitializeComponent();

            Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("task");
            Text = "Категория/задача";

            ultraTabControl.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            CreateTriggerList();
            CreateEventLog();

            utmEventLog.Toolbars[0].Tools["btnClean"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("clean");

            ToolbarUtils.Configure(utmEventLog, "Панель инструментов");
        }

        /// <summary>
        /// Column order matters: UpdateTriggerList and the click handlers address cells by these
        /// keys. INCLUDED is the only editable-looking column and holds true, false or DBNull.
        /// </summary>
        private void CreateTriggerList()
        {
            m_triggerList = new DataTable();

            DataColumn columnTrigger = new DataColumn("TRIGGER", typeof(BaseTrigger));
            columnTrigger.Caption = "~H_" + columnTrigger.Caption;
            m_triggerList.Columns.Add(columnTrigger);

            DataColumn columnInheritedType = new DataColumn("INHERITED", typeof(TriggerInheritedType));
            columnInheritedType.Caption = "~H_" + columnInheritedType.Caption;
            m_triggerList.Columns.Add(columnInheritedType);

            m_triggerList.Columns.Add(new DataColumn("INCLUDED", typeof(bool)) { Caption = "~CHK_Включено" });
            m_triggerList.Columns.Add(new DataColumn("DESCRIPTION", typeof(string)) { Caption = "Триггер" });

            ugTriggerList.ConfigureLite(GridSettingsMask.ColumnWidth);
            ugTriggerList.DataSource = new BindingSource { DataSource = m_triggerList };
            ugTriggerList.SetColumnProperties(false, true, false);
        }
        /// <summary>
        /// DATE is stored as a DateTime and displayed with a date style and mask, so sorting works
        /// on the value rather than on text.
        /// </summary>
        private void CreateEventLog()
        {
            m_eventLog = new DataTable();

            DataColumn columnEventObject = new DataColumn("EVENT", typeof(TaskSchedulerEventObject));
            columnEventObject.Caption = "~H_" + columnEventObject.Caption;
            m_eventLog.Columns.Add(columnEventObject);

            m_eventLog.Columns.Add(new DataColumn("DATE", typeof(DateTime)) { Caption = "Дата и время" });
            m_eventLog.Columns.Add(new DataColumn("ACTION", typeof(string)) { Caption = "Действие" });
            m_eventLog.Columns.Add(new DataColumn("RESULT", typeof(string)) { Caption = "Результат" });

            ugEventLog.Configure();
            ugEventLog.DataSource = new BindingSource { DataSource = m_eventLog };
            ugEventLog.SetColumnProperties(false, true, false);

            ugEventLog.Columns["DATE"].Style = MonoGridColumnStyle.Date;
            ugEventLog.Columns["DATE"].MaskInput = "dd.mm.yyyy hh:mm:ss";
        }
        /// <summary>
        /// Remembers the active row by index, clears the table and rebuilds it with inherited
        /// triggers first and then the node's own, and finally restores the active row if that
        /// index still exists. For example, if row 3 was active and only 2 rows remain, no row is
        /// reselected. After a removal, the row that moved into the old index becomes active.
        /// </summary>
        private void UpdateTriggerList()
        {
            var ri = ugTriggerList.ActiveRow != null ? ugTriggerList.ActiveRow.Index : -1;

            m_triggerList.Clear();

            DataRow dataRow;
            TriggerInheritedType inheritedType;
            foreach (var inheritedTrigger in m_inheritedTriggers)
            {
                dataRow = m_triggerList.NewRow();
                inheritedType = GetInheritedType(inheritedTrigger);
                dataRow["TRIGGER"] = inheritedTrigger;
                dataRow["INHERITED"] = inheritedType;
                // Unsupported inherited triggers get DBNull instead of a bool. The click handler
                // refuses to toggle them, and FillTriggerFilter treats any non-bool as excluded,
                // so they always end up in TriggerFilter. For the other rows, checked means the
                // trigger is absent from the filter.
                dataRow["INCLUDED"] = inheritedType == TriggerInheritedType.UNSUPPORTED ? (object)DBNull.Value : !m_nodeData.TriggerFilter.Contains(inheritedTrigger);
                dataRow["DESCRIPTION"] = inheritedTrigger.Description;
                m_triggerList.Rows.Add(dataRow);
            }

            foreach (BaseTrigger trigger in m_nodeData.Triggers)
            {
                dataRow = m_triggerList.NewRow();
                dataRow["TRIGGER"] = trigger;
                // Own triggers are always classed OWN, so they are the only rows that change,
                // double click and remove will act on.
                dataRow["INHERITED"] = TriggerInheritedType.OWN;
                dataRow["INCLUDED"] = !m_nodeData.TriggerFilter.Contains(trigger);
                dataRow["DESCRIPTION"] = trigger.Description;
                m_triggerList.Rows.Add(dataRow);
            }

            if (ri >= 0 && ugTriggerList.Rows.Count > ri)
            {
                ugTriggerList.ActiveRow = ugTriggerList.Rows[ri];
            }
        }
        /// <summary>
        /// Shows only events whose TaskLink matches this node's Link. Any action other than START
        /// is labelled as finished.
        /// </summary>
        private void UpdateEventLog(List<TaskSchedulerEventObject> eventLog)
        {
            m_eventLog.Clear();
            foreach (TaskSchedulerEventObject eventObject in eventLog)
            {
                if (eventObject.TaskLink != this.m_nodeData.Link)
                    continue;

                DataRow dataRow = m_eventLog.NewRow();
                dataRow["EVENT"] = eventObject;
                dataRow["DATE"] = eventObject.Date;

                dataRow["ACTION"] = eventObject.Action != TaskAction.START ? "Задача завершена" : "Задача запущена";
                // Result types other than the three listed leave RESULT unset. The appended text
                // then starts with just ": ".
                switch (eventObject.ResultType)
                {
                    case TaskResultType.SUCCESS:
                        dataRow["RESULT"] = "Выполнено успешно";
                        break;
                    case TaskResultType.ERROR:
                        dataRow["RESULT"] = "Выполнено с ошибкой";
                        break;
                    case TaskResultType.WARNING:
                        dataRow["RESULT"] = "Выполнено с ограничениями";
                        break;
                }
                if (!string.IsNullOrEmpty(eventObject.ResultText))
                {
                    // Concatenates onto the cell's current value. For example, an ERROR event with
                    // ResultText "timeout" shows the error caption followed by ": timeout".
                    dataRow["RESULT"] += string.Format(": {0}", eventObject.ResultText);
                }

                m_eventLog.Rows.Add(dataRow);
            }
        }


        /// <summary>
        /// Matches on the exact runtime type, so a subclass of a supported trigger type still
        /// counts as UNSUPPORTED. A null m_supportTriggers also gives UNSUPPORTED.
        /// </summary>
        private TriggerInheritedType GetInheritedType(BaseTrigger inheritedTrigger)
        {
            if (m_supportTriggers != null)
            {
                foreach (Type triggerType in m_supportTriggers)
                {
                    if (inheritedTrigger.GetType() == triggerType)
                        return TriggerInheritedType.INHERITED;
                }
            }
            return TriggerInheritedType.UNSUPPORTED;
        }

        /// <summary>
        /// Toggles the INCLUDED checkbox by hand on a click in that column. Unsupported rows are
        /// skipped before the cast because their cell holds DBNull, not a bool.
        /// </summary>
        private void ugTriggerList_Click(object sender, EventArgs e)
        {
            MonoGridControl grid = (MonoGridControl)sender;
            if (grid == null || grid.ActiveCell == null || grid.ActiveRow == null || grid.ActiveRow.Index < 0)
                return;
            if (grid.ActiveCell.Column.Key != "INCLUDED")
                return;
            TriggerInheritedType inheritedType = (TriggerInheritedType)grid.ActiveRow.GetCellValue("INHERITED");
            if (inheritedType == TriggerInheritedType.UNSUPPORTED)
                return;
            grid.ActiveCell.Value = !(bool)grid.ActiveCell.Value;
        }


        #region TaskWizardViewUI

        /// <summary>
        /// Ignores any other view state type. All fields must be filled before FillScheduledTasks,
        /// and FillScheduledTasks must run before UpdateTriggerList, because it sets
        /// m_supportTriggers and m_nodeData.TaskID, which classify the inherited triggers.
        /// </summary>
        public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            #region ViewState
            if (!(viewState is Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState))
                return;
            m_node = ((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).Node;
            if (m_node == null)
            {
                // A new node has no history to show, so the Log tab is hidden.
                ultraTabControl.Tabs["Log"].Visible = false;
            }

            m_nodeData = (TaskNodeData)((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).NodeData;
            m_scheduledTasks = ((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).ScheduledTasks;
            m_parentNode = ((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).ParentNode;
            m_inheritedTriggers = ((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).InheritedTriggers;
            m_hostName = ((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).HostName;
            m_remoteConnection = !string.IsNullOrEmpty(m_hostName);
            Text = ((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).FormTitle;

            // The event log is only filled when the view state supplies one; otherwise the grid
            // stays empty.
            if (((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).EventLog != null)
            {
                UpdateEventLog(((Allabex.Core.Views.ViewStates.TaskScheduler.TaskSchedulerWizardViewState)viewState).EventLog);
            }

            #endregion
            FillScheduledTasks();

            #region TaskInfo

            uceType.ValueChanged +=
                new EventHandler(uceType_ValueChanged);

            uteName.Text = m_nodeData.Name;
            uteDescription.Text = m_nodeData.Description;
            uceAllowPerformTask.Checked = m_nodeData.AllowPerformTask;
            uceTaskEnabled.Checked = m_nodeData.Enabled;
            #endregion

            #region Trigger
            UpdateTriggerList();
            #endregion

            #region Log
            // Remote editing is read-only for users who are not general admins: neither the node
            // nor its log can be changed.
            if (m_remoteConnection && !ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin)
            {
                utmEventLog.Tools["btnClean"].SharedProps.Enabled = false;
                utbOK.Enabled = false;
            }
            #endregion

            base.Draw(viewState);
        }


        /// <summary>
        /// Rebuilds only the trigger grid from the current m_nodeData and m_inheritedTriggers; the
        /// view state argument is not read.
        /// </summary>
        public override void RefreshView(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            #region Trigger
            UpdateTriggerList();
            #endregion
        }



        /// <summary>
        /// Adds the task types to the combo sorted by Name. A type is selected when it matches the
        /// TaskID of an existing node, or when it is the only type, even for a new node. For
        /// example, with three types and a new node nothing is selected, m_supportTriggers stays
        /// null and OK asks for a task type.
        /// </summary>
        private void FillScheduledTasks()
        {
            var taskAttributes = m_scheduledTasks.Keys.ToList();
            taskAttributes.Sort((x, y) => x.Name.CompareTo(y.Name));
            foreach (TaskSchedulerAttribute taskAttribute in taskAttributes)
            {
                MonoValueListItem monoValueListItem = uceType.Items.Add(taskAttribute, taskAttribute.Name);
                if ((m_node != null && taskAttribute.ID == m_nodeData.TaskID)
                    || m_scheduledTasks.Count == 1)
                {
                    int index = uceType.Items.IndexOf(monoValueListItem);
                    if (index != -1)
                    {
                        MonoValueListItem taskCategory = uceType.Items[index];
                        uceType.SelectedItem = taskCategory;
                    }
                    // Writing the ID here means a new node with a single type gets that type
                    // without any user action.
                    m_nodeData.TaskID = taskAttribute.ID;
                    m_supportTriggers = taskAttribute.SupportTriggers;

                    // A Parameters tab appears only for custom task types that implement
                    // ICustomTaskPresentable. LOAD asks the controller to fill winHostContainer
                    // with their settings for this host.
                    if (taskAttribute.CustomTaskType != null
                        && typeof(Allabex.Core.DomainControllers.Tasks.ICustomTaskPresentable).IsAssignableFrom(taskAttribute.CustomTaskType))
                    {
                        ultraTabControl.Tabs["Parameters"].Visible = true;
                        FireViewEvent(new Allabex.Core.Views.Events.ViewEventArgs2("LOAD", taskAttribute.CustomTaskType, m_nodeData, winHostContainer, m_hostName));
                    }
                    // TaskID was just set to this ID, so the check reduces to m_node != null. The
                    // type of an existing node is locked, while a new node keeps the combo
                    // enabled.
                    if (m_node != null && taskAttribute.ID == m_nodeData.TaskID)
                    {
                        uceType.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Opens on the General tab after the base load, whichever tab was active before.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ultraTabControl.ActiveTab = ultraTabControl.Tabs["General"];
        }

        private void uceType_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A trigger needs a task type first, since the type decides which trigger kinds are
        /// allowed. A null trigger argument in OPEN stands for creating a new trigger.
        /// </summary>
        private void ubCreateTrigger_Click(object sender, EventArgs e)
        {
            if (uceType.SelectedItem == null)
            {
                ChooseBox.Show("Выберите тип задачи", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            FireViewEvent(new Allabex.Core.Views.Events.ViewEventArgs2("OPEN", OutcomeInfo, m_node, m_nodeData, m_parentNode, m_supportTriggers, null, m_remoteConnection));
        }

        /// <summary>
        /// Only OWN rows can be edited here. INHERITED and UNSUPPORTED rows belong to a parent
        /// category, so the message points the user there.
        /// </summary>
        private void ubChangeTrigger_Click(object sender, EventArgs e)
        {
            if (ugTriggerList.ActiveRow == null)
            {
                ChooseBox.Show("Выберите триггер", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            if (((TriggerInheritedType)ugTriggerList.ActiveRow.GetCellValue("INHERITED") == TriggerInheritedType.INHERITED)
                || ((TriggerInheritedType)ugTriggerList.ActiveRow.GetCellValue("INHERITED") == TriggerInheritedType.UNSUPPORTED))
            {
                ChooseBox.Show("Выбранный триггер является наследованным. Для его изменения перейдите к родительской категории", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            FireViewEvent(new Allabex.Core.Views.Events.ViewEventArgs2("OPEN", OutcomeInfo, m_node, m_nodeData, m_parentNode, m_supportTriggers, ((BaseTrigger)ugTriggerList.ActiveRow.GetCellValue("TRIGGER")), m_remoteConnection));
        }

        /// <summary>
        /// After confirmation, a new node loses the trigger from m_nodeData only. An existing
        /// node's trigger is removed through TaskScheduler, via the remote call or the local
        /// instance. The grid is rebuilt in both cases.
        /// </summary>
        private void ubRemoveTrigger_Click(object sender, EventArgs e)
        {
            if (ugTriggerList.ActiveRow == null)
            {
                ChooseBox.Show("Выберите триггер", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            if (((TriggerInheritedType)ugTriggerList.ActiveRow.GetCellValue("INHERITED") == TriggerInheritedType.INHERITED)
                || ((TriggerInheritedType)ugTriggerList.ActiveRow.GetCellValue("INHERITED") == TriggerInheritedType.UNSUPPORTED))
            {
                ChooseBox.Show("Выбранный триггер является наследованным. Для его удаления перейдите к родительской категории", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            ChooseBoxDialogResult result = ChooseBox.Show("Удалить выбранный триггер?", "Внимание", ChooseBoxButtons.YES_NO, ChooseIcons.ICON_UAC);
            if (result == ChooseBoxDialogResult.YES)
            {
                BaseTrigger trigger = (BaseTrigger)ugTriggerList.ActiveRow.GetCellValue("TRIGGER");
                if (m_node == null)
                {
                    m_nodeData.Triggers.Remove(trigger);
                }
                else
                {
                    if (m_remoteConnection)
                    {
                        Allabex.Core.Tasks.TaskScheduler.RemoveTriggerRemote(trigger, m_node);
                    }
                    else
                    {
                        Allabex.Core.Tasks.TaskScheduler.Instance.RemoveTrigger(trigger, m_node);
                    }
                }
                UpdateTriggerList();
            }
        }
        #endregion

        /// <summary>
        /// Checks run in order: name, task type, then at least one own or inherited trigger. An
        /// inherited trigger counts even if it is unchecked. Only after all checks pass is
        /// m_nodeData changed, so a failed check leaves it as it was.
        /// </summary>
        private void utbOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(uteName.Text))
            {
                ChooseBox.Show("Введите имя задачи", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            if (uceType.SelectedItem == null)
            {
                ChooseBox.Show("Выберите тип задачи", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }
            if (m_nodeData.Triggers.Count == 0 && m_inheritedTriggers.Count == 0)
            {
                ChooseBox.Show("Введите условия запуска задачи", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }

            m_nodeData.Name = uteName.Text;
            m_nodeData.Description = uteDescription.Text;
            m_nodeData.AllowPerformTask = uceAllowPerformTask.Checked;
            m_nodeData.Enabled = uceTaskEnabled.Checked;

            // Must run after validation and before SAVE or CREATE, because the filter is taken
            // from the grid's current checkbox states.
            FillTriggerFilter();

            FireViewEvent(new Allabex.Core.Views.Events.ViewEventArgs2((m_node != null) ? "SAVE" : "CREATE", m_parentNode, m_nodeData, m_remoteConnection));
            Close();
        }

        /// <summary>
        /// TriggerFilter holds the excluded triggers. It is cleared and refilled with every row
        /// that is not checked true. For example, with one unsupported inherited row, one checked
        /// inherited row and one unchecked own row, the filter ends up with the first and the last.
        /// </summary>
        private void FillTriggerFilter()
        {
            m_nodeData.TriggerFilter.Clear();
            foreach (DataRow dataRow in m_triggerList.Rows)
            {
                if (dataRow["INCLUDED"] is bool && (bool)dataRow["INCLUDED"])
                    continue;
                m_nodeData.TriggerFilter.Add(dataRow["TRIGGER"]);
            }
        }

        /// <summary>
        /// Same rules as the change button: only OWN triggers open the trigger editor, with the
        /// row's trigger passed for editing.
        /// </summary>
        private void ugTriggerList_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            MonoGridControl grid = (MonoGridControl)sender;
            if (grid == null || grid.ActiveRow == null || grid.ActiveRow.Index < 0 || !grid.ActiveRow.IsDataRow)
                return;

            if (((TriggerInheritedType)ugTriggerList.ActiveRow.GetCellValue("INHERITED") == TriggerInheritedType.INHERITED)
                || ((TriggerInheritedType)ugTriggerList.ActiveRow.GetCellValue("INHERITED") == TriggerInheritedType.UNSUPPORTED))
            {
                ChooseBox.Show("Выбранный триггер является наследованным. Для его изменения перейдите к родительской категории", "Внимание", ChooseIcons.ICON_UAC);
                return;
            }

            FireViewEvent(new Allabex.Core.Views.Events.ViewEventArgs2("OPEN", OutcomeInfo, m_node, m_nodeData, m_parentNode, m_supportTriggers, ((BaseTrigger)ugTriggerList.ActiveRow.GetCellValue("TRIGGER")), m_remoteConnection));
        }

        /// <summary>
        /// Opens the clicked event's details in a modal dialog that is disposed when it closes.
        /// </summary>
        private void ugEventLog_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            MonoGridControl grid = (MonoGridControl)sender;
            if (grid == null || grid.ActiveRow == null || grid.ActiveRow.Index < 0 || !grid.ActiveRow.IsDataRow)
                return;
            using (TaskSchedulerEventDetailViewUI view = new TaskSchedulerEventDetailViewUI((TaskSchedulerEventObject)grid.ActiveRow.GetCellValue("EVENT")))
            {
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Grid layouts are saved under keys of the form FORM_&lt;form name&gt;_&lt;grid name&gt;,
        /// for example FORM_TaskWizardViewUI_ugTriggerList. LoadProfile must build the same keys to
        /// read them back.
        /// </summary>
        protected override void SaveProfile()
        {
            base.SaveProfile();
            string parentKey = string.Format("FORM_{0}", this.Name);
            ugTriggerList.SaveProfile(parentKey + "_" + ugTriggerList.Name);
            ugEventLog.SaveProfile(parentKey + "_" + ugEventLog.Name);
        }

        protected override void LoadProfile()
        {
            base.LoadProfile();
            string parentKey = string.Format("FORM_{0}", this.Name);
            ugTriggerList.LoadProfile(parentKey + "_" + ugTriggerList.Name);
            ugEventLog.LoadProfile(parentKey + "_" + ugEventLog.Name);
        }

        /// <summary>
        /// Only btnClean is handled. After confirmation, the local grid is emptied at once and
        /// EH_CLEARING asks the controller to clear the stored log for this node's Link.
        /// </summary>
        private void utmEventLog_ToolClick(object sender, ToolClickEventArgs e)
        {
            var toolKey = e.Tool.Key;
            {
                {
                    if (toolKey == "btnClean")
                    {
                        if (ChooseBox.Show("Очистить журнал событий задачи?", "Внимание", ChooseBoxButtons.YES_NO, ChooseIcons.ICON_QUESTION) == ChooseBoxDialogResult.YES)
                        {
                            m_eventLog.Clear();
                            FireViewEvent(new Allabex.Core.Views.Events.ViewEventArgs2("EH_CLEARING", this.m_nodeData.Link));
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the task's enabled state visually: the group box background is opaque when the
        /// task is active and transparent when it is not.
        /// </summary>
        private void uceTaskEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (uceTaskEnabled.Checked)
            {
                ugbTaskInfo.Appearance.BackColorAlpha = MonoAlpha.Opaque;
            }
            else
            {
                ugbTaskInfo.Appearance.BackColorAlpha = MonoAlpha.Transparent;
            }
        }

        /// <summary>
        /// Releases the components container, and with it the toolbars manager, before the base
        /// form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every handler except uceType's. The tab keys General,
        /// Parameters, Triggers and Log are the names that Draw, FillScheduledTasks and OnLoad use
        /// to look tabs up. Parameters starts hidden, and Cancel closes the form with a Cancel
        /// dialog result and no view event.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar ultraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnClean = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClean");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClean");
            MonoWinTabControl.MonoTab ultraTab1 = new MonoWinTabControl.MonoTab();
            MonoWinTabControl.MonoTab tabParameters = new MonoWinTabControl.MonoTab();
            MonoWinTabControl.MonoTab ultraTab2 = new MonoWinTabControl.MonoTab();
            MonoWinTabControl.MonoTab ultraTab3 = new MonoWinTabControl.MonoTab();
            this.ultraTabPageControl1 = new MonoWinTabControl.MonoTabPageControl();
            this.ugbTaskInfo = new Misc.MonoGroupBox();
            this.uceAllowPerformTask = new MonoGtkEditors.MonoCheckEditor();
            this.ultraLabel6 = new MonoLabel();
            this.ultraLabel7 = new MonoLabel();
            this.uceType = new MonoGtkEditors.MonoComboEditor();
            this.ultraLabel8 = new MonoLabel();
            this.uteDescription = new MonoGtkEditors.MonoTextEditor();
            this.uteName = new MonoGtkEditors.MonoTextEditor();
            this.uceTaskEnabled = new MonoGtkEditors.MonoCheckEditor();
            this.ultraTabPageControl3 = new MonoWinTabControl.MonoTabPageControl();
            this.winHostContainer = new Allabex.Core.MonoViews.Abstract.MonoHostContainer.MonoHostContainer();
            this.ultraTabPageControl2 = new MonoWinTabControl.MonoTabPageControl();
            this.ultraLabel2 = new MonoLabel();
            this.ubRemoveTrigger = new Misc.MonoButton();
            this.ubChangeTrigger = new Misc.MonoButton();
            this.ubCreateTrigger = new Misc.MonoButton();
            this.ugTriggerList = new MonoGridControl();
            this.ultraLabel1 = new MonoLabel();
            this.ultraTabPageControl4 = new MonoWinTabControl.MonoTabPageControl();
            this.ultraTabPageControl4_Fill_Panel = new MonoPanel();
            this.ugEventLog = new MonoGridControl();
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this.utmEventLog = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this.ksPanel1 = new Controls.KSPanel();
            this.utbOK = new Misc.MonoButton();
            this.ultraTabControl = new MonoWinTabControl.MonoTabControl();
            this.ultraTabSharedControlsPage1 = new MonoWinTabControl.MonoTabPageControl();
            this.utbCancel = new Misc.MonoButton();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugbTaskInfo);
            this.ultraTabPageControl1.Controls.Add(this.uceTaskEnabled);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(641, 337);
            // 
            // ugbTaskInfo
            // 
            this.ugbTaskInfo.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ugbTaskInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ugbTaskInfo.Controls.Add(this.uceAllowPerformTask);
            this.ugbTaskInfo.Controls.Add(this.ultraLabel6);
            this.ugbTaskInfo.Controls.Add(this.ultraLabel7);
            this.ugbTaskInfo.Controls.Add(this.uceType);
            this.ugbTaskInfo.Controls.Add(this.ultraLabel8);
            this.ugbTaskInfo.Controls.Add(this.uteDescription);
            this.ugbTaskInfo.Controls.Add(this.uteName);
            this.ugbTaskInfo.Location = new System.Drawing.Point(11, 43);
            this.ugbTaskInfo.Name = "ugbTaskInfo";
            this.ugbTaskInfo.Size = new System.Drawing.Size(618, 224);
            this.ugbTaskInfo.TabIndex = 29;
            // 
            // uceAllowPerformTask
            // 
            this.uceAllowPerformTask.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uceAllowPerformTask.BackColor = System.Drawing.Color.Transparent;
            this.uceAllowPerformTask.BackColorInternal = System.Drawing.Color.Transparent;
            this.uceAllowPerformTask.Location = new System.Drawing.Point(95, 191);
            this.uceAllowPerformTask.Name = "uceAllowPerformTask";
            this.uceAllowPerformTask.Size = new System.Drawing.Size(511, 20);
            this.uceAllowPerformTask.TabIndex = 47;
            this.uceAllowPerformTask.Text = "Разрешить ручной запуск задачи";
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel6.Location = new System.Drawing.Point(12, 17);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(77, 23);
            this.ultraLabel6.TabIndex = 41;
            this.ultraLabel6.Text = "Имя:";
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel7.Location = new System.Drawing.Point(12, 46);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(77, 23);
            this.ultraLabel7.TabIndex = 42;
            this.ultraLabel7.Text = "Тип задачи:";
            // 
            // uceType
            // 
            this.uceType.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uceType.DropDownStyle = Allabex.Core.MonoControls.MonoDropDownStyle.DropDownList;
            this.uceType.Location = new System.Drawing.Point(95, 42);
            this.uceType.Name = "uceType";
            this.uceType.Size = new System.Drawing.Size(511, 21);
            this.uceType.TabIndex = 45;
            // 
            // ultraLabel8
            // 
            this.ultraLabel8.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel8.Location = new System.Drawing.Point(12, 75);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(77, 23);
            this.ultraLabel8.TabIndex = 43;
            this.ultraLabel8.Text = "Описание:";
            // 
            // uteDescription
            // 
            this.uteDescription.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteDescription.Location = new System.Drawing.Point(95, 72);
            this.uteDescription.Multiline = true;
            this.uteDescription.Name = "uteDescription";
            this.uteDescription.Size = new System.Drawing.Size(511, 113);
            this.uteDescription.TabIndex = 46;
            // 
            // uteName
            // 
            this.uteName.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteName.Location = new System.Drawing.Point(95, 13);
            this.uteName.Name = "uteName";
            this.uteName.Size = new System.Drawing.Size(511, 21);
            this.uteName.TabIndex = 44;
            // 
            // uceTaskEnabled
            // 
            this.uceTaskEnabled.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uceTaskEnabled.BackColor = System.Drawing.Color.Transparent;
            this.uceTaskEnabled.BackColorInternal = System.Drawing.Color.Transparent;
            this.uceTaskEnabled.Location = new System.Drawing.Point(20, 17);
            this.uceTaskEnabled.Name = "uceTaskEnabled";
            this.uceTaskEnabled.Size = new System.Drawing.Size(609, 20);
            this.uceTaskEnabled.TabIndex = 28;
            this.uceTaskEnabled.Text = "Задача активна";
            this.uceTaskEnabled.CheckedChanged += new System.EventHandler(this.uceTaskEnabled_CheckedChanged);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.winHostContainer);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(641, 337);
            // 
            // winHostContainer
            // 
            this.winHostContainer.ButtonsVisible = false;
            this.winHostContainer.CaptionVisible = false;
            this.winHostContainer.ControlBoxBackgroundColor = System.Drawing.Color.Transparent;
            this.winHostContainer.ControlBoxBackgroundGradientMode = Allabex.Core.MonoViews.Abstract.BaseControls.RoundedGroupBox.GroupBoxGradientMode.None;
            this.winHostContainer.ControlBoxBorderVisible = false;
            this.winHostContainer.ControlBoxDropShadowVisible = false;
            this.winHostContainer.DefaultText = "Загрузка параметров задачи...";
            this.winHostContainer.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.winHostContainer.FogAlphaLevel = 80;
            this.winHostContainer.FogAlphaLevelStep = 5;
            this.winHostContainer.ImageAutoSize = false;
            this.winHostContainer.ImageLayout = Allabex.Core.MonoViews.Abstract.MonoHostContainer.MonoHostContainer.ImageLayoutEnum.Top;
            this.winHostContainer.Location = new System.Drawing.Point(0, 0);
            this.winHostContainer.Name = "winHostContainer";
            this.winHostContainer.ParentContainer = null;
            this.winHostContainer.Size = new System.Drawing.Size(641, 337);
            this.winHostContainer.SyncWithDefaultText = true;
            this.winHostContainer.TabIndex = 0;
            this.winHostContainer.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel2);
            this.ultraTabPageControl2.Controls.Add(this.ubRemoveTrigger);
            this.ultraTabPageControl2.Controls.Add(this.ubChangeTrigger);
            this.ultraTabPageControl2.Controls.Add(this.ubCreateTrigger);
            this.ultraTabPageControl2.Controls.Add(this.ugTriggerList);
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel1);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(641, 337);
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.ultraLabel2.ForeColor = System.Drawing.Color.Gray;
            this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Location = new System.Drawing.Point(11, 280);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(615, 23);
            this.ultraLabel2.TabIndex = 5;
            this.ultraLabel2.Text = "* Наследованные триггеры обозначаются красным цветом, неподдерживаемые данной зад" +
                "ачей – серым";
            // 
            // ubRemoveTrigger
            // 
            this.ubRemoveTrigger.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.ubRemoveTrigger.Location = new System.Drawing.Point(173, 303);
            this.ubRemoveTrigger.Name = "ubRemoveTrigger";
            this.ubRemoveTrigger.Size = new System.Drawing.Size(75, 23);
            this.ubRemoveTrigger.TabIndex = 4;
            this.ubRemoveTrigger.Text = "Удалить";
            this.ubRemoveTrigger.Click += new System.EventHandler(this.ubRemoveTrigger_Click);
            // 
            // ubChangeTrigger
            // 
            this.ubChangeTrigger.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.ubChangeTrigger.Location = new System.Drawing.Point(92, 303);
            this.ubChangeTrigger.Name = "ubChangeTrigger";
            this.ubChangeTrigger.Size = new System.Drawing.Size(75, 23);
            this.ubChangeTrigger.TabIndex = 3;
            this.ubChangeTrigger.Text = "Изменить";
            this.ubChangeTrigger.Click += new System.EventHandler(this.ubChangeTrigger_Click);
            // 
            // ubCreateTrigger
            // 
            this.ubCreateTrigger.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.ubCreateTrigger.Location = new System.Drawing.Point(11, 303);
            this.ubCreateTrigger.Name = "ubCreateTrigger";
            this.ubCreateTrigger.Size = new System.Drawing.Size(75, 23);
            this.ubCreateTrigger.TabIndex = 2;
            this.ubCreateTrigger.Text = "Создать";
            this.ubCreateTrigger.Click += new System.EventHandler(this.ubCreateTrigger_Click);
            // 
            // ugTriggerList
            // 
            this.ugTriggerList.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ugTriggerList.Location = new System.Drawing.Point(11, 46);
            this.ugTriggerList.Name = "ugTriggerList";
            this.ugTriggerList.Size = new System.Drawing.Size(618, 228);
            this.ugTriggerList.TabIndex = 1;
            this.ugTriggerList.Text = "ultraGrid1";
            this.ugTriggerList.DoubleClickRow += new Allabex.Core.MonoControls.Grid.MonoDoubleClickRowEventHandler(this.ugTriggerList_DoubleClickRow);
            this.ugTriggerList.Click += new System.EventHandler(this.ugTriggerList_Click);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Location = new System.Drawing.Point(11, 17);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(591, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "При создании задачи необходимо указать условия её запуска";
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.ultraTabPageControl4_Fill_Panel);
            this.ultraTabPageControl4.Controls.Add(this._ultraTabPageControl4_Toolbars_Dock_Area_Left);
            this.ultraTabPageControl4.Controls.Add(this._ultraTabPageControl4_Toolbars_Dock_Area_Right);
            this.ultraTabPageControl4.Controls.Add(this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom);
            this.ultraTabPageControl4.Controls.Add(this._ultraTabPageControl4_Toolbars_Dock_Area_Top);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(641, 337);
            // 
            // ultraTabPageControl4_Fill_Panel
            // 
            this.ultraTabPageControl4_Fill_Panel.Controls.Add(this.ugEventLog);
            this.ultraTabPageControl4_Fill_Panel.Cursor = Allabex.Core.MonoControls.MonoCursors.Default;
            this.ultraTabPageControl4_Fill_Panel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ultraTabPageControl4_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.ultraTabPageControl4_Fill_Panel.Name = "ultraTabPageControl4_Fill_Panel";
            this.ultraTabPageControl4_Fill_Panel.Size = new System.Drawing.Size(641, 310);
            this.ultraTabPageControl4_Fill_Panel.TabIndex = 0;
            // 
            // ugEventLog
            // 
            this.ugEventLog.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ugEventLog.Location = new System.Drawing.Point(11, 11);
            this.ugEventLog.Name = "ugEventLog";
            this.ugEventLog.Size = new System.Drawing.Size(618, 288);
            this.ugEventLog.TabIndex = 0;
            this.ugEventLog.Text = "ultraGrid1";
            this.ugEventLog.DoubleClickRow += new Allabex.Core.MonoControls.Grid.MonoDoubleClickRowEventHandler(this.ugEventLog_DoubleClickRow);
            // 
            // _ultraTabPageControl4_Toolbars_Dock_Area_Left
            // 
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.Name = "_ultraTabPageControl4_Toolbars_Dock_Area_Left";
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 310);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmEventLog;
            // 
            // utmEventLog
            // 
            ultraToolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            btnClean});
            this.utmEventLog.Toolbars.AddRange(new Allabex.Core.MonoControls.ToolBar.Toolbar[] {
            ultraToolbar1});
            ultraTool1.SharedProps.Caption = "Очистить журнал";
            this.utmEventLog.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            ultraTool1});
            this.utmEventLog.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(this.utmEventLog_ToolClick);
            // 
            // _ultraTabPageControl4_Toolbars_Dock_Area_Right
            // 
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(641, 27);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right.Name = "_ultraTabPageControl4_Toolbars_Dock_Area_Right";
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 310);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmEventLog;
            // 
            // _ultraTabPageControl4_Toolbars_Dock_Area_Bottom
            // 
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 337);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom.Name = "_ultraTabPageControl4_Toolbars_Dock_Area_Bottom";
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(641, 0);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmEventLog;
            // 
            // _ultraTabPageControl4_Toolbars_Dock_Area_Top
            // 
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top.Name = "_ultraTabPageControl4_Toolbars_Dock_Area_Top";
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(641, 27);
            this._ultraTabPageControl4_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmEventLog;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.utbOK);
            this.ksPanel1.Controls.Add(this.ultraTabControl);
            this.ksPanel1.Controls.Add(this.utbCancel);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(669, 416);
            this.ksPanel1.TabIndex = 0;
            // 
            // utbOK
            // 
            this.utbOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbOK.Location = new System.Drawing.Point(501, 381);
            this.utbOK.Name = "utbOK";
            this.utbOK.Size = new System.Drawing.Size(75, 23);
            this.utbOK.TabIndex = 8;
            this.utbOK.Text = "ОК";
            this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
            // 
            // ultraTabControl
            // 
            this.ultraTabControl.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl.Location = new System.Drawing.Point(12, 12);
            this.ultraTabControl.Name = "ultraTabControl";
            this.ultraTabControl.Size = new System.Drawing.Size(645, 363);
            this.ultraTabControl.TabIndex = 0;
            // 
            // ultraTab1
            // 
            ultraTab1.Key = "General";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Общие";
            // 
            // tabParameters
            // 
            tabParameters.Key = "Parameters";
            tabParameters.TabPage = this.ultraTabPageControl3;
            tabParameters.Text = "Параметры";
            tabParameters.Visible = false;
            // 
            // ultraTab2
            // 
            ultraTab2.Key = "Triggers";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Триггеры";
            // 
            // ultraTab3
            // 
            ultraTab3.Key = "Log";
            ultraTab3.TabPage = this.ultraTabPageControl4;
            ultraTab3.Text = "Журнал";
            this.ultraTabControl.Tabs.AddRange(new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab[] {
            ultraTab1,
            tabParameters,
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(641, 337);
            // 
            // utbCancel
            // 
            this.utbCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.utbCancel.Location = new System.Drawing.Point(582, 381);
            this.utbCancel.Name = "utbCancel";
            this.utbCancel.Size = new System.Drawing.Size(75, 23);
            this.utbCancel.TabIndex = 9;
            this.utbCancel.Text = "Отмена";
            // 
            // TaskWizardViewUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(669, 416);
            this.Controls.Add(this.ksPanel1);
            this.Name = "TaskWizardViewUI";
            this.ShowInTaskbar = false;
            this.Text = "TaskWizardViewUI";

        }
    }
}
