/*
 * Lists the tables of one database in a grid, lets the user tick them through a checkbox column
 * and toolbar commands, and reindexes the ticked tables on a BackgroundWorker. Load fetches the
 * table list and binds it. ubRun_Click commits pending edits, hands a copy of the table to the
 * worker and subscribes an Application.Idle handler that animates the status-bar progress panel.
 * The worker calls the server once per ticked row. RunWorkerCompleted clears
 * m_isReIndexationTable, which makes the next Idle call hide the panel and unsubscribe, then
 * reports the outcome.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;

using BL = Infragistics.Win.UltraWinToolbars;

using Allabex.SQLAdmin.Share;

namespace Allabex.SQLAdmin.Forms
{
  public partial class FormReIndexationDataBase : Form
  {
    /// <summary>
    /// Static, so every instance of this form shares it. The Idle handler advances it and the
    /// worker resets it to 1 after each table, so the bar restarts for every table.
    /// </summary>
    private static int m_progressValue = 1;       //  индикатор польз. процесса

    private string m_dataBaseName;
    private DataTable m_dataTable;

    /// <summary>
    /// Written by the worker thread and read by the Idle handler on the UI thread. While true, the
    /// bar keeps animating. RunWorkerCompleted sets it to false to end the animation.
    /// </summary>
    private bool m_isReIndexationTable = true;
    /// <summary>
    /// Set only by FormClosing while the worker is busy. RunWorkerCompleted checks it before
    /// e.Error, so an interrupted run is reported as interrupted, and ubRun stays disabled.
    /// </summary>
    private bool m_isReIndexationCanseled;


    /// <summary>
    /// Конструктор
    /// </summary>
    public FormReIndexationDataBase(string m_dataBaseName)
    {
      InitializeComponent();

      Share.Functions.FormInit(this);

      this.m_dataBaseName = m_dataBaseName;
            
      // Customizer is taken from a static property, so these captions for the filter-row operators
      // are not limited to this form's grid.
      Infragistics.Shared.ResourceCustomizer rc = Infragistics.Win.UltraWinGrid.Resources.Customizer;

      rc.SetCustomizedString("FilterClearButtonToolTip_RowSelector", @"Нажмите, чтобы очистить все критерии фильтра");
      rc.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
      rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
      rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
      rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
      rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
      rc.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
      rc.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
      rc.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
      rc.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
      rc.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");
      rc.SetCustomizedString("RowFilterDropDownEquals", "Равно");
      rc.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
      rc.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
      rc.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
      rc.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
      rc.SetCustomizedString("RowFilterDropDownLike", "Равный");
      rc.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
      rc.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");
    }

    /// <summary>
    /// Событие загрузка формы
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormReIndexationDataBase_Load(object sender, EventArgs e)
    {
      // The designer gives the panel a Value of 10, so it is hidden until a run starts.
      statusBar.Panels[0].Visible = false;

      DataSet ds = Share.DbServerService.GetDataBaseTable(m_dataBaseName);
      
      // On failure m_dataTable stays null and the grid stays unbound. ubRun_Click then passes null
      // to the worker, and DoWork returns at once.
      if (ds == null || ds.Tables.Count == 0 || ds.Tables[0] == null)
      {
        MessageBox.Show("Ошибка получения данных.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      // Column 0 is the mark that DoWork compares with int 1, and column 1 is the table name. The
      // name is made read-only so only the mark is editable.
      m_dataTable = ds.Tables[0];
      m_dataTable.Columns[0].Caption = "M";
      m_dataTable.Columns[1].Caption = "Имя таблицы";
      m_dataTable.Columns[1].ReadOnly = true;

      ugDataBaseTables.DataSource = ds.Tables[0];
      ugDataBaseTables.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
      ugDataBaseTables.DisplayLayout.Bands[0].Columns[1].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
    }

        /// <summary>
    /// Выполнить
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ubRun_Click(object sender, EventArgs e)
    {
      // Only a completion that is not interrupted enables the button again. This keeps
      // RunWorkerAsync from being called while the worker is busy, where it would throw.
      ubRun.Enabled = false;
            
      m_isReIndexationCanseled = false;
      m_isReIndexationTable = true;
      // The handler removes itself once m_isReIndexationTable turns false, so each run adds
      // exactly one subscription.
      Application.Idle += new EventHandler(Application_Idle);
      // Commits a cell still in edit mode to the DataTable, so the last checkbox click is part of
      // the run.
      ugDataBaseTables.UpdateData();
      // The worker thread reads a snapshot, not the table the grid and the UI thread can still
      // change.
      bwReIndexationTable.RunWorkerAsync(m_dataTable == null ? null : m_dataTable.Copy());
    }
    
    /// <summary>
    /// Закрытие формы
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormReIndexationDataBase_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (bwReIndexationTable.IsBusy)
      {
        // Closing does not wait for the worker. It asks the worker to stop and marks the run as
        // interrupted for RunWorkerCompleted.
        m_isReIndexationCanseled = true;
        bwReIndexationTable.WorkerSupportsCancellation = true;
        bwReIndexationTable.CancelAsync();
      }
    }

    /// <summary>
    /// Обновление индикатора хода переиндексации
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Application_Idle(object sender, EventArgs e)
    {
      // The form is disposed after closing, and the worker may still be running. The handler
      // detaches instead of touching the disposed status bar.
      if (statusBar.IsDisposed)
      {
        Application.Idle -= new EventHandler(Application_Idle);
        return;
      }

      if (m_isReIndexationTable)
      {
        if (statusBar.Panels[0].Visible == false)
          statusBar.Panels[0].Visible = true;

        // Wraps the counter. With the designer Maximum of 625, the bar shows 1 to 624, and at 625
        // the counter resets to 1.
        if (m_progressValue == statusBar.Panels[0].ProgressBarInfo.Maximum)
          m_progressValue = 1;

        // One step per idle cycle of the message loop, so the bar shows activity, not real
        // progress.
        statusBar.Panels[0].ProgressBarInfo.Value = m_progressValue++;
      }
      else
      {
        statusBar.Panels[0].Visible = false;

        Application.Idle -= new EventHandler(Application_Idle);
      }
    }

    /// <summary>
    /// Поток выполнения переиндексации
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bwReIndexationTable_DoWork(object sender, DoWorkEventArgs e)
    {
      // Returning here leaves e.Cancel unset, so e.Cancelled stays false. m_isReIndexationCanseled
      // is what marks the run as interrupted.
      if (bwReIndexationTable.CancellationPending)
        return;

      DataTable table = e.Argument as DataTable;
      if (table == null)
        return;

      // Any exception ends the loop, which skips the remaining tables. RunWorkerCompleted
      // then reports the error.
      try
      {
        string tableName;
        foreach (DataRow dRow in table.Rows)
        {
          // Cancellation is checked only between tables. A ReIndexationTable call in progress is
          // not stopped by it.
          if (bwReIndexationTable.CancellationPending)
            return;

          // Unboxes the mark as Int32. A value of any other type throws InvalidCastException,
          // which ends the run with e.Error set.
          if ((int)dRow[0] == 1)
          {
            tableName = dRow[1].ToString();

            string label = String.Format("Переиндексация {0}", tableName);
            // BeginInvoke moves the label update to the UI thread without making the worker wait.
            // label is declared inside the loop, so each delegate keeps its own table name.
            statusBar.BeginInvoke((MethodInvoker)delegate
            {
              if (!statusBar.IsDisposed)
                statusBar.Panels[0].ProgressBarInfo.Label = label;
            });
            m_isReIndexationTable = true;
            // Runs synchronously on the worker thread. Tables are processed one at a time in row
            // order.
            Share.DbServerService.ReIndexationTable(m_dataBaseName, tableName);
            m_progressValue = 1;
          }
        }
      }
      catch (System.Net.WebException)
      {
        throw;
      }
      catch (System.Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Завершение потока переиндексация
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bwReIndexationTable_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      m_isReIndexationTable = false;

      if (!statusBar.IsDisposed)
        statusBar.Panels[0].Visible = false;

      // The assignment inside repeats the value already set. The warning is shown in place of any
      // error or success message.
      if (m_isReIndexationCanseled)
      {
        m_isReIndexationCanseled = true;
        MessageBox.Show("Переиндексация таблиц прервана !", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        // DoWork never sets e.Cancel, so e.Cancelled is false here, and the next branch runs
        // whenever there is no error.
        if (e.Error != null)
        {
          ubRun.Enabled = true;
          MessageBox.Show("Ошибка переиндексации таблиц !", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else if (!e.Cancelled)
        {
          ubRun.Enabled = true;
          MessageBox.Show("Переиндексация таблиц успешно завершена !", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
    }


    #region UltraToolbarsManager Event

    /// <summary>
    /// Обработчик событий панели инструментов UltraToolbarsManager
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
    {
      UltraToolbarsManager utbManager = sender as UltraToolbarsManager;

      // Keys match the tool keys set up in InitializeComponent. The popup's own segment
      // "mtSelectAll" and the "btSelectAll" item both mark every row.
      switch (e.Tool.Key)
      {
        case "mtSelectAll":
          SelectAll();
          break;

        case "btUnSelectAll":
          UnSelectAll();
          break;

        case "btSelectInverse":
          SelectInverse();
          break;

        case "btSelectAll":
          SelectAll();
          break;

        case "btSelectFromBeginToCurrent":
          SelectFromBeginToCurrent();
          break;

        case "btSelectFromCurrentToEnd":
          SelectFromCurrentToEnd();
          break;

        case "btSelectBetweenSelected":
          SelectBetweenSelected();
          break;
      }
    }

    #endregion UltraToolbarsManager Event

    #region UltraToolbarsManager функции

    private void SelectAll()
    {
      UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
      if (col == null)
        return;

      // Enumerates the data rows and skips rows hidden by the filter row, so marking affects only
      // the visible rows. row.Update writes each change to the bound DataRow right away.
      foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
        if (!row.IsFilteredOut)
        {
          row.Cells[col].Value = true;
          row.Update();
        }
    }

    private void UnSelectAll()
    {
      UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
      if (col == null)
        return;

      foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
        if (!row.IsFilteredOut)
        {
          row.Cells[col].Value = false;
          row.Update();
        }
    }

    private void SelectInverse()
    {
      UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
      if (col == null)
        return;

      foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
        if (!row.IsFilteredOut)
        {
          // An unticked mark (0) becomes true, and any other value becomes false.
          if ((int)row.Cells[col].Value == 0)
            row.Cells[col].Value = true;
          else
            row.Cells[col].Value = false;

          row.Update();
        }
    }

    private void SelectFromBeginToCurrent()
    {
      UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
      if (col == null)
        return;

      UltraGridRow active_row = ugDataBaseTables.ActiveRow;
      if (active_row == null)
        return;

      // Uses enumeration order, not Index. Rows are marked from the first visible row up to and
      // including the active row.
      foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
      {
        if (!row.IsFilteredOut)
        {
          row.Cells[col].Value = true;
          row.Update();
        }

        // The loop stops after the active row in enumeration order, also when the active row is
        // filtered out.
        if (row == active_row)
          break;
      }
    }

    /// <summary>
    /// Compares row.Index with the active row's Index. For example, with the active row at index 3,
    /// visible rows 3, 4, 5 and so on are ticked.
    /// </summary>
    private void SelectFromCurrentToEnd()
    {
      UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
      if (col == null)
        return;

      UltraGridRow active_row = ugDataBaseTables.ActiveRow;
      if (active_row == null)
        return;

      foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
        if (!row.IsFilteredOut)
          if (row.Index >= active_row.Index)
          {
            row.Cells[col].Value = true;
            row.Update();
          }
    }

    /// <summary>
    /// Works only when exactly two rows are selected (the grid allows extended row selection).
    /// Selecting rows 7 and 2 gives row0 = 2 and row1 = 7, and visible rows 2 through 7 are ticked,
    /// both ends included.
    /// </summary>
    private void SelectBetweenSelected()
    {
      UltraGridColumn col = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
      if (col == null)
        return;

      Selected selected = ugDataBaseTables.Selected;
      if (selected.Rows.Count != 2)
        return;

      UltraGridRow row0 = selected.Rows[0].Index <= selected.Rows[1].Index ? selected.Rows[0] : selected.Rows[1];
      UltraGridRow row1 = selected.Rows[0].Index <= selected.Rows[1].Index ? selected.Rows[1] : selected.Rows[0];

      foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
        if ((row0.Index <= row.Index && row.Index <= row1.Index) && !row.IsFilteredOut)
        {
          row.Cells[col].Value = true;
          row.Update();
        }
    }

    #endregion UltraToolbarsManager функции
  }
}
