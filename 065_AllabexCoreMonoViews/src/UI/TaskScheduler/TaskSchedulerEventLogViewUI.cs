/*
 * Shows the task scheduler's event list in a grid and lets the user open one event's details or
 * clear the log. The constructor builds the controls, copies each event into an in-memory
 * DataTable with readable Russian texts, and binds that table to the grid. Double-clicking a row
 * reads the event object back out of the row and opens a modal detail window. The clean button
 * empties only this table and raises EventLogClean; it does not change the list passed in. Grid
 * layout is saved and restored under a key built from the form and grid names.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;


#endregion

namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
  public partial class TaskSchedulerEventLogViewUI : BaseForm
  {
    #region Vriables section

    private DataTable m_eventLog;

    #endregion

    #region Events section

    /// <summary>
    /// Raised with null arguments after the user confirms clearing, and only when at least one
    /// handler is attached.
    /// </summary>
    public event EventHandler<EventArgs> EventLogClean;

    #endregion

    #region Constructors (1) 

    public TaskSchedulerEventLogViewUI(List<TaskSchedulerEventObject> eventLog)
    {
      InitializeComponent();
      Initialize();

      ugEventLog.Font = PlatformConfig.Config.Font;

      CreateEventLog(eventLog);

      // Toolbars[0] is the single toolbar built in InitializeComponent, which holds the "btnClean"
      // tool.
      utmEventLog.Toolbars[0].Tools["btnClean"].Image =
        ResourceProvider.ResourceProvider.LoadImage("clean");

      ToolbarUtils.Configure(utmEventLog, "Панель инструментов");
    }

    #endregion

    #region Methods section

    private void CreateEventLog(List<TaskSchedulerEventObject> eventLog)
    {
      m_eventLog = new DataTable();

      // Stores the whole event object in its row so the double-click handler can pass it to the
      // detail window without looking it up again.
      DataColumn eventColumn = new DataColumn("EVENT", typeof (TaskSchedulerEventObject));
      eventColumn.Caption = "~H_" + eventColumn.Caption;

      m_eventLog.Columns.Add(eventColumn);

      m_eventLog.Columns.Add(new DataColumn("DATE", typeof (DateTime)) {Caption = "Дата и время"});
      m_eventLog.Columns.Add(new DataColumn("TASK", typeof (string)) {Caption = "Задача"});
      m_eventLog.Columns.Add(new DataColumn("ACTION", typeof (string)) {Caption = "Действие"});
      m_eventLog.Columns.Add(new DataColumn("RESULT", typeof (string)) {Caption = "Результат"});

      foreach (TaskSchedulerEventObject @event in eventLog)
      {
        DataRow row = m_eventLog.NewRow();
        row["EVENT"] = @event;
        row["DATE"] = @event.Date;
        row["TASK"] = @event.TaskName;

        // Any TaskAction value not listed below leaves the action cell as an empty string.
        string action = string.Empty;
        switch (@event.Action)
        {
          case TaskAction.TASK_START:
            action = "Задача запущена";
            break;
          case TaskAction.TASK_END:
            action = "Задача завершена";
            break;
          case TaskAction.LOGIN:
            action = "Вход в комплекс";
            break;
          case TaskAction.LOGOUT:
            action = "Выход из комплекса";
            break;
        }
        row["ACTION"] = action;

        // An unlisted ResultType leaves RESULT as DBNull, so an appended text then reads ": text"
        // on its own.
        switch (@event.ResultType)
        {
          case TaskResultType.SUCCESS:
            row["RESULT"] = "Выполнено успешно";
            break;
          case TaskResultType.FAILURE:
            row["RESULT"] = "Выполнено с ошибкой";
            break;
          case TaskResultType.WARNING:
            row["RESULT"] = "Выполнено с ограничениями";
            break;
        }

        // For example, SUCCESS with ResultText "timeout" gives "Выполнено успешно: timeout".
        if (!string.IsNullOrEmpty(@event.ResultText))
          row["RESULT"] = row["RESULT"] + string.Format(": {0}", @event.ResultText);

        m_eventLog.Rows.Add(row);
      }
      
      GridUtils.Configure(ugEventLog);
      ugEventLog.DataSource = new System.Windows.Forms.BindingSource {DataSource = m_eventLog};
      // Column settings come after binding because the grid's columns, including DATE below, come
      // from the bound table.
      GridUtils.SetColumnProperties(ugEventLog, false, true, false);

      ugEventLog.Columns["DATE"].Style = MonoGridColumnStyle.MaskedEdit;
      ugEventLog.Columns["DATE"].MaskInput = "dd.mm.yyyy hh:mm:ss";
    }

    #endregion

    #region Handlers section

    private void ugEventLog_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
    {
      MonoGridControl ugEventLog = (MonoGridControl)sender;

      // Clicks on no row, on a row with a negative index, or on a row that is not a data row are
      // ignored.
      if (null == ugEventLog || null == ugEventLog.ActiveRow || ugEventLog.ActiveRow.Index < 0 ||
          !ugEventLog.ActiveRow.IsDataRow) return;

      TaskSchedulerEventObject taskSchedulerEvent =
        (TaskSchedulerEventObject)ugEventLog.ActiveRow.GetCellValue("EVENT");

      using (TaskSchedulerEventDetailViewUI eventDetailView = new TaskSchedulerEventDetailViewUI(taskSchedulerEvent))
        eventDetailView.ShowDialog();
    }

    #region Save & Load profile section

    public override void SaveProfile()
    {
      base.SaveProfile();
      // With the designer names this key is "FORM_TaskSchedulerEventLogViewUI_ugEventLog".
      // LoadProfile builds the same key, so both methods must keep the same format.
      GridUtils.SaveProfile(ugEventLog, string.Format("FORM_{0}", Name) + "_" + ugEventLog.Name);
    }

    public override void LoadProfile()
    {
      base.LoadProfile();
      GridUtils.LoadProfile(ugEventLog, string.Format("FORM_{0}", Name) + "_" + ugEventLog.Name);
    }

    #endregion

    #region Toolbar

    private void utmEventLog_ToolClick(object sender, ToolClickEventArgs e)
    {
      switch (e.Tool.Key)
      {
        case "btnClean":
          {
            // If no handler is attached, the confirmation box is skipped and nothing is cleared.
            if (null != EventLogClean && ChooseBox.Show("Очистить журнал событий планировщика задач?",
                                                        "Внимание",
                                                        ChooseBoxButtons.OkCancel,
                                                        ChooseIcons.Warning) == ChooseBoxDialogResult.Ok)
            {
              // Empties the table before raising the event, so the grid is already blank when
              // handlers run.
              m_eventLog.Clear();
              EventLogClean(this, null);
            }
            break;
          }
      }
    }

    #endregion

    #endregion
  }
}
