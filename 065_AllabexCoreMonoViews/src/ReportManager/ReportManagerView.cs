/*
 * Shows report generation tasks through a system tray icon, popup windows for each task and a task
 * history window, and passes user actions on to subscribers as events. LoadView must run first: it
 * creates the tray icon, its context menu (hide or show popups, print format, exit), the shared
 * icon cache, the UI synchronization context and the one-shot timer that other members rely on.
 * Popup forms are kept in m_forms by task id. Popup and TaskStatusUpdate update them, and closing
 * one runs OnPopupClosed, which raises result or protocol events and removes the entry.
 * Left-clicking the tray icon toggles the history form, whose DataTable is kept current by
 * RefreshTaskHistory and DeleteTaskHistory. ResortPopups stacks the popups docked at the right
 * edge of the working area above the history form whenever a window is shown, hidden, moved,
 * resized or closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Timers;
using Allabex.Core.Configuration;
using Allabex.Core.Controllers.ReportManager;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportManager;
using Allabex.Core.ReportManager.Configuration;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.UI.Forms.ReportManager;
using Allabex.Core.Views.UI.ReportManager;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.ReportManager;

namespace Allabex.Core.MonoViews.ReportManager {
  
  public class ReportManagerView : IReportManagerView {
    
    public event EventHandler OnOpenReportNeed;
    
    public event EventHandler<ReportManagerEventArgs> OnOpenReportInExternalView;
    
    public event EventHandler OnOpenProtocolNeed;
    
    public event EventHandler OnOpenTemplateNeed;
    
    public event EventHandler OnSelectFileNeed;
    
    public event EventHandler OnSaveReportToStorage;
    
    public event EventHandler OnTaskCancel;
    
    /// <summary>
    /// Срабатывает при закрытии контрола
    /// </summary>
    public event EventHandler OnClose;
    
    public event EventHandler OnTaskListRequest;

    public event ViewEH CallHandler;

    public const short PADDING_SPACE = 2;
    /// <summary>
    /// Current output format, set from the tray menu or SetReportFormat. It selects the tray icon
    /// and the menu check marks, and GetReportFormat returns it.
    /// </summary>
    private ReportFormatEnum m_reportFormat;

    /// <summary>
    /// Starts as Html and is returned by GetReportConverter. It changes only in
    /// OnContextMenuConverterChange.
    /// </summary>
    private ReportGeneratorSettings.ReportConverterEnum m_reportConverter = ReportGeneratorSettings.ReportConverterEnum.Html;

    /// <summary>
    /// Images loaded once in LoadView and handed to every ReportManagerPopupForm constructor, so
    /// all popups share the same instances.
    /// </summary>
    private readonly Dictionary<string, Image> m_icons = new Dictionary<string, Image>();

    private MonoScreen m_screen;

    private MonoNotifyIcon m_sysTrayIcon;
    /// <summary>
    /// One popup per task id. GetForm adds entries; TaskStatusUpdate and OnPopupClosed remove them.
    /// ResortPopups, GetNewFormPosition and the tray menu counts all read it.
    /// </summary>
    private readonly Dictionary<Guid, ReportManagerPopupForm> m_forms = new Dictionary<Guid, ReportManagerPopupForm>();
    /// <summary>
    /// Null until the first left click on the tray icon. After that it is only hidden and shown,
    /// never recreated, so its title and subscriptions are set once.
    /// </summary>
    private ReportManagerTaskHistoryForm2 m_formTaskHistory;
    /// <summary>
    /// Started when the history form is deactivated and stopped when it is activated again. If it
    /// elapses, the form is hidden after 3 seconds of inactivity.
    /// </summary>
    private readonly System.Timers.Timer timerTaskHistoryDeactivate = new System.Timers.Timer();
    private MonoContextMenuStrip m_contextMenuSysTrayIcon;
    private MonoToolStripMenuItem m_mnuFormat;
    private MonoToolStripItem m_mnuFormatNotSet;
    private MonoToolStripItem m_mnuFormatExcel;
    private MonoToolStripItem m_mnuFormatExcelX;
    private MonoToolStripItem m_mnuFormatOpenOffice;
    private MonoToolStripItem m_mnuFormatHtml;
    private MonoToolStripItem m_mnuShowHidden;
    private MonoToolStripItem m_mnuHideAll;

    /// <summary>
    /// Shown in the history form title. The title is built only when that form is first created, so
    /// a version set later does not change an existing title.
    /// </summary>
    private string m_repGenVersion;

    /// <summary>
    /// Captured on the thread that runs LoadView. TaskHistoryDeactivateOnTick posts through it to
    /// reach that thread from the timer thread.
    /// </summary>
    private System.Threading.SynchronizationContext m_uiContext;

    /// <summary>
    /// The delegate is copied to a local first so that an unsubscribe between the null check and
    /// the call cannot leave it null. The other Fire and Invoke helpers use the same pattern.
    /// </summary>
    private void FireCallHandler(ViewEventArgs2 e) {
      var handler = CallHandler;
      if (handler != null) handler(this, e);
    }

    public ViewContext ViewContext { get; set; }

    public bool IsInitialized { get; set; }

    public IOutcomeInfo OutcomeInfo { get; set; }

    public event EventHandler<MessageBoxResultEventArgs> MessageBoxResult;

    private void InvokeMessageBoxResult(MessageBoxResultEventArgs e) {
      var messageBoxResult = MessageBoxResult;
      if (messageBoxResult != null) messageBoxResult(this, e);
    }

    public string Caption { get; set; }

    public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

    public event EventHandler<Allabex.Core.Events.DataEventArgs<IBaseView>> ViewLoad;

    public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

    public void ShowView() {
      ShowView(null);
    }

    /// <summary>
    /// Only stores the generator version from the state; nothing is shown here, because the tray
    /// icon appears in LoadView. A state that is not a ReportManagerViewState makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public void ShowView(IViewState viewState) {
      if (viewState != null) m_repGenVersion = ((ReportManagerViewState) viewState).GeneratorVersion;
    }

    public void SetGeneratorVersion(string version) {
      m_repGenVersion = version;
    }

    public void FireViewEvent(ViewEventArgs args) {
      var outcomeEvent = ViewOutcomeEvent;
      if (outcomeEvent != null) outcomeEvent(this, args);
    }

    public void FireViewLoad(Allabex.Core.Events.DataEventArgs<IBaseView> e) {
      var viewLoad = ViewLoad;
      if (viewLoad != null) viewLoad(this, e);
    }

    public void FireViewClosed(ClosedViewEventArgs2 e) {
      var viewClosed = ViewClosed;
      if (viewClosed != null) viewClosed(this, e);
    }

    public void LoadView(IViewState viewState) {
      try {
        try {
          // The format always starts as Html, so the tray icon and the checked menu item start on
          // HTML.
          m_reportFormat = ReportFormatEnum.Html;
        }
        catch (Exception) {
          m_reportFormat = ReportFormatEnum.NotSet;
        }
        m_sysTrayIcon = new MonoNotifyIcon {
            Text = "Менеджер Печати 2.0",
        };
        SetSystrayIcon(m_reportFormat);
        m_sysTrayIcon.MouseUp -= SysTrayIconOnMouseDown;
        // Despite its name, the handler is attached to MouseUp.
        m_sysTrayIcon.MouseUp += SysTrayIconOnMouseDown;
        m_sysTrayIcon.Visible = true;
        // ContextMenu
        m_contextMenuSysTrayIcon = new MonoContextMenuStrip();
        m_contextMenuSysTrayIcon.Opening += OnContextMenuOpening;
        // The Tag holds the bool that OnContextMenuPopupShow reads: false hides every popup and
        // true shows the hidden ones.
        m_mnuHideAll = m_contextMenuSysTrayIcon.Items.Add("Свернуть все задачи", null, OnContextMenuPopupShow);
        m_mnuHideAll.Tag = false;
        m_mnuShowHidden = m_contextMenuSysTrayIcon.Items.Add("Показать свёрнутые задачи", null, OnContextMenuPopupShow);
        m_mnuShowHidden.Tag = true;
        m_contextMenuSysTrayIcon.Items.Add(new MonoToolStripSeparator());
        // Формат печати
        m_mnuFormat = new MonoToolStripMenuItem("Формат печати");
        // Each format item carries its ReportFormatEnum in Tag for OnContextMenuFormatChange.
        // Their check marks are set again each time the menu opens.
        m_mnuFormatNotSet = m_mnuFormat.DropDown.Items.Add("По умолчанию", null, OnContextMenuFormatChange);
        m_mnuFormatNotSet.Tag = ReportFormatEnum.NotSet;
        m_mnuFormatExcel = m_mnuFormat.DropDown.Items.Add("Excel 2003", ResourceProvider.LoadImage("excel"), OnContextMenuFormatChange);
        m_mnuFormatExcel.Tag = ReportFormatEnum.Excel;
        m_mnuFormatExcelX = m_mnuFormat.DropDown.Items.Add("Excel 2007 и выше", ResourceProvider.LoadImage("excel"), OnContextMenuFormatChange);
        m_mnuFormatExcelX.Tag = ReportFormatEnum.ExcelX;
        m_mnuFormatOpenOffice = m_mnuFormat.DropDown.Items.Add("OpenOffice", ResourceProvider.LoadImage("openoffice"), OnContextMenuFormatChange);
        m_mnuFormatOpenOffice.Tag = ReportFormatEnum.OpenOffice;
        m_mnuFormatHtml = m_mnuFormat.DropDown.Items.Add("HTML", ResourceProvider.LoadImage("html"), OnContextMenuFormatChange);
        m_mnuFormatHtml.Tag = ReportFormatEnum.Html;
        m_contextMenuSysTrayIcon.Items.Add(m_mnuFormat);
        m_contextMenuSysTrayIcon.Items.Add("Выход", null, OnContextMenuClose);
        m_sysTrayIcon.ContextMenuStrip = m_contextMenuSysTrayIcon;

        // The primary screen is captured once, and every position calculation uses its working
        // area.
        m_screen = MonoScreen.PrimaryScreen;
        m_icons["complete_excel"] = ResourceProvider.LoadImage("xls32.ico");
        m_icons["complete_oo"] = ResourceProvider.LoadImage("openoffice32.png");
        m_icons["complete_html"] = ResourceProvider.LoadImage("html32.ico");
        m_icons["complete_rtf"] = ResourceProvider.LoadImage("report32");
        m_icons["database"] = ResourceProvider.LoadImage("database32");
        m_icons["print"] = ResourceProvider.LoadImage("print32");
        m_icons["canceled"] = ResourceProvider.LoadImage("failed32");
        m_icons["save"] = ResourceProvider.LoadImage("save32");
        m_icons["warning"] = ResourceProvider.LoadImage("warning32");
        m_icons["error"] = ResourceProvider.LoadImage("errorX32");
        m_icons["compress"] = ResourceProvider.LoadImage("compress32");

        m_uiContext = System.Threading.SynchronizationContext.Current;
        // 3000 ms with AutoReset false: Elapsed fires once for each time the timer is enabled.
        timerTaskHistoryDeactivate.Interval = 3000;
        timerTaskHistoryDeactivate.AutoReset = false;
        timerTaskHistoryDeactivate.Enabled = false;
        // Removing the handler before adding it keeps one subscription if LoadView runs again,
        // because the timer and StyleManager outlive the call.
        timerTaskHistoryDeactivate.Elapsed -= TaskHistoryDeactivateOnTick;
        timerTaskHistoryDeactivate.Elapsed += TaskHistoryDeactivateOnTick;

        StyleManager.AppStyleChanged -= WinViewsOnAppStyleChanged;
        StyleManager.AppStyleChanged += WinViewsOnAppStyleChanged;
      }
      catch (Exception e) {
        // Any exception during setup is written to the console and swallowed, so fields assigned
        // after the failing step stay null.
        Console.WriteLine(e);
      }
    }

    /// <summary>
    /// Reapplies the application style to every popup and, if it has been created, to the history
    /// form.
    /// </summary>
    private void WinViewsOnAppStyleChanged(object sender, EventArgs eventArgs) {
      foreach (var popupForm in m_forms) {
        popupForm.Value.ApplyStyle();
      }
      if (m_formTaskHistory != null)
        m_formTaskHistory.ApplyStyle();
    }

    /// <summary>
    /// Hides the tray icon, closes every popup and then reports the close through ViewOutcomeEvent.
    /// The values are copied to a list first because closing a form runs OnPopupClosed, which
    /// removes it from m_forms; enumerating the dictionary directly would then throw.
    /// </summary>
    public void CloseView() {
      StyleManager.AppStyleChanged -= WinViewsOnAppStyleChanged;
      if (m_sysTrayIcon != null) m_sysTrayIcon.Visible = false;
      List<ReportManagerPopupForm> formList = m_forms.Values.ToList();
      foreach (ReportManagerPopupForm form in formList) {
        form.Close(true);
      }
      FireViewEvent(new ClosedViewEventArgs(OutcomeInfo));
    }

    public void Popup(ReportTask task) {
      // Only StartPrint tasks get a popup. GetForm creates it if it is missing, and UpdateStatus
      // shows the first state.
      if (!task.ViewMode.InList(ReportManagerViewMode.StartPrint)) return;
      ReportManagerPopupForm form = GetForm(task, true);
      form.UpdateStatus(task);
    }

    public ReportFormatEnum GetReportFormat() {
      return m_reportFormat;
    }

    public ReportGeneratorSettings.ReportConverterEnum GetReportConverter() {
      return m_reportConverter;
    }

    public void SetReportFormat(ReportFormatEnum format) {
      m_reportFormat = format;
      // Only the tray icon is refreshed now; the menu check marks follow the next time the menu
      // opens.
      SetSystrayIcon(format);
    }

    public void CloseForm(Guid taskId) {
      // Close(false) only closes the form; the dictionary entry is removed by OnPopupClosed when
      // the form raises FormClosed.
      if (m_forms.ContainsKey(taskId))
        m_forms[taskId].Close(false);
    }

    public void TaskStatusUpdate(ReportTask task, EventArgs args) {
      // Passed to GetForm as autoCreate. Both calls are inside a ContainsKey check, so this method
      // never creates a popup.
      bool notify = task.ViewMode == ReportManagerViewMode.StartPrint;
      // A finished or aborted task refreshes its history row if that window is visible, then
      // updates its popup. Popups of non-StartPrint tasks, and aborted ones, are closed and
      // dropped. Finalized StartPrint popups stay open showing the result until the user closes
      // them.
      if (task.ProgressType.InList(ReportTaskPingEnum.Finalized, ReportTaskPingEnum.Aborted)) {
        if (m_formTaskHistory != null && m_formTaskHistory.Visible) {
          List<ReportTask> tasks = new List<ReportTask>();
          tasks.Add(task);
          RefreshTaskHistory(tasks);
        }
        if (m_forms.ContainsKey(task.ReportBaseParameters.TaskId)) {
          ReportManagerPopupForm form = GetForm(task, notify);
          if (form != null) {
            form.UpdateStatus(task);
            if (task.ViewMode != ReportManagerViewMode.StartPrint || task.ProgressType == ReportTaskPingEnum.Aborted)
              form.Close(false);
          }
          // If Close already raised FormClosed, OnPopupClosed has removed the key, and
          // Dictionary.Remove just returns false.
          if (task.ViewMode != ReportManagerViewMode.StartPrint || task.ProgressType == ReportTaskPingEnum.Aborted)
            m_forms.Remove(task.ReportBaseParameters.TaskId);
        }
      }
      else {
        if (m_forms.ContainsKey(task.ReportBaseParameters.TaskId)) {
          ReportManagerPopupForm form = GetForm(task, notify);
          // Progress updates are throttled. A form updated 100 ms ago skips this ping; one updated
          // 300 ms ago is refreshed.
          if (form != null)
          if ((DateTime.Now - form.LastUpdate).TotalMilliseconds > 250)
            form.UpdateStatus(task);
        }
      }
    }

    public bool CheckFormExists(Guid taskId) {
      return m_forms.ContainsKey(taskId);
    }

    /// <summary>
    /// Does nothing while the history form is missing or hidden. Rows are matched by task id
    /// through a DataTable.Select filter. Exactly one match is updated in place; any other count,
    /// including several matches, appends a new row.
    /// </summary>
    public void RefreshTaskHistory(List<ReportTask> tasks) {
      if (m_formTaskHistory == null) return;
      if (!m_formTaskHistory.Visible) return;
      DataTable dt = m_formTaskHistory.dataSet.Tables[0];
      foreach (var task in tasks) {
        DataRow[] row = dt.Select(string.Format("ID = '{0}'", task.ReportBaseParameters.TaskId));
        if (row.Length == 1) {
          // TimeSpan.ToString gives hh:mm:ss followed by seven fraction digits, so the first 12
          // characters keep milliseconds. For example, 00:00:03.1234567 becomes 00:00:03.123.
          row[0]["TimeDuration"] = task.Ended.Subtract(task.Started).ToString().SubString(0, 12);
          row[0]["Status"] = task.ResultStatus;
          row[0]["StatusStr"] = task.ResultStatus.GetEnumDescription();
          // Deleted tasks get 2 and all others get 1.
          row[0]["Link_self"] = task.Deleted ? 2 : 1;
          row[0]["SignAndSave"] = task.PackReportAfterGenerate;
        } else {
          DataRow r = dt.NewRow();
          r["Id"] = task.ReportBaseParameters.TaskId;
          r["Time"] = task.Started.ToString("HH:mm:ss.fff");
          r["Name"] = (task.CreateTemplateOnly ? "Шаблон: " : "") + task.ReportBaseParameters.DocumentName;
          r["Status"] = task.ResultStatus;
          r["StatusStr"] = task.ResultStatus.GetEnumDescription();
          r["Link_self"] = task.Deleted ? 2 : 1;
          r["SignAndSave"] = task.PackReportAfterGenerate;
          // Ended stays at DateTime.MinValue until the task finishes, so a running task gets no
          // duration.
          if (task.Ended > DateTime.MinValue) r["TimeDuration"] = task.Ended.Subtract(task.Started).ToString().SubString(0, 12);
          dt.Rows.Add(r);
        }
      }
    }

    /// <summary>
    /// Unlike RefreshTaskHistory, this also works while the form is hidden. Delete only marks each
    /// matching row; AcceptChanges then removes the marked rows from the table.
    /// </summary>
    public void DeleteTaskHistory(List<Guid> tasks) {
      if (m_formTaskHistory == null) return;
      DataTable dt = m_formTaskHistory.dataSet.Tables[0];
      foreach (var taskId in tasks) {
        DataRow[] row = dt.Select(string.Format("ID = '{0}'", taskId));
        foreach (DataRow dr in row)
          dr.Delete();
      }
      dt.AcceptChanges();
    }

    public void ShowProtocol(Protocol prot, string document) {
      // Line breaks become <br /> because the text is displayed as HTML. The dialog is modal over
      // the main form and is disposed once it closes.
      using (HtmlForm protForm = new HtmlForm("Протокол печати: " + document, prot.ToString().Replace(Environment.NewLine, "<br />"), false)) {
        protForm.ShowDialog(CommonUI.MainForm);
      }
    }

    public void ShowProtocol(string prot, string document) {
      using (HtmlForm protForm = new HtmlForm("Печать: " + document, prot.Replace(Environment.NewLine, "<br />"), false)) {
        protForm.ShowDialog(CommonUI.MainForm);
      }
    }

    private void SysTrayIconOnMouseDown(object sender, MonoMouseEventArgs e) {
      // Only the left button toggles the history form; the context menu strip handles the right
      // button.
      if (e.Button != MonoMouseButtons.Left) return;
      ShowTaskHistoryForm();
    }

    private DateTime m_formShowLastTime;

    private void ShowTaskHistoryForm() {
      // Debounce: a second click within 500 ms of the last handled one is ignored, so a double
      // click does not show and then immediately hide the form.
      if (DateTime.Now.Subtract(m_formShowLastTime).TotalMilliseconds < 500) return;
      m_formShowLastTime = DateTime.Now;
      // On first use the form is created, subscribed to and made TopMost.
      if (m_formTaskHistory == null) {
        m_formTaskHistory = new ReportManagerTaskHistoryForm2(this, m_screen);
        m_formTaskHistory.Text = string.Format("{0} (генератор: {1}; калькулятор: {2})", m_formTaskHistory.Text, m_repGenVersion, "1.1.0.13968");
        m_formTaskHistory.Resize -= FormTaskHistoryOnResize;
        m_formTaskHistory.Resize += FormTaskHistoryOnResize;
        m_formTaskHistory.Activated -= FormTaskHistoryOnActivated;
        m_formTaskHistory.Activated += FormTaskHistoryOnActivated;
        m_formTaskHistory.Deactivate -= FormTaskHistoryOnDeactivate;
        m_formTaskHistory.Deactivate += FormTaskHistoryOnDeactivate;
        m_formTaskHistory.ReportManagerFormMoved -= FormTaskHistoryOnReportManagerFormMoved;
        m_formTaskHistory.ReportManagerFormMoved += FormTaskHistoryOnReportManagerFormMoved;
        m_formTaskHistory.OnOpenReportNeed -= FormTaskHistoryOnOpenReportNeed;
        m_formTaskHistory.OnOpenReportNeed += FormTaskHistoryOnOpenReportNeed;
        m_formTaskHistory.OnOpenProtocolNeed -= FormTaskHistoryOnOpenProtocolNeed;
        m_formTaskHistory.OnOpenProtocolNeed += FormTaskHistoryOnOpenProtocolNeed;
        m_formTaskHistory.OnSelectFileNeed -= FormTaskHistoryOnSelectFileNeed;
        m_formTaskHistory.OnSelectFileNeed += FormTaskHistoryOnSelectFileNeed;
        m_formTaskHistory.OnSaveReportToStorage -= FormTaskHistoryOnSaveReportToStorage;
        m_formTaskHistory.OnSaveReportToStorage += FormTaskHistoryOnSaveReportToStorage;
        m_formTaskHistory.TopMost = true;
      }
      if (!m_formTaskHistory.Visible) {
        m_formTaskHistory.Show();
        // Tag marks that the first placement has been done. The first show docks the form 2 px
        // from the bottom-right corner; later shows keep wherever the user left it.
        if (m_formTaskHistory.Tag == null) {
          m_formTaskHistory.Left = m_screen.WorkingArea.Left + m_screen.WorkingArea.Width - m_formTaskHistory.Width - 2;
          m_formTaskHistory.Top = m_screen.WorkingArea.Top + m_screen.WorkingArea.Height - m_formTaskHistory.Height - 2;
          m_formTaskHistory.Tag = true;
        }
      }
      else {
        m_formTaskHistory.Hide();
      }
      // Raised with a null sender after every toggle, and then the popups are stacked again around
      // the form's new state.
      if (OnTaskListRequest != null) OnTaskListRequest(null, EventArgs.Empty);
      ResortPopups();
    }

    private void FormTaskHistoryOnResizeEnd(object sender, EventArgs eventArgs) {
      ResortPopups();
    }

    private void FormTaskHistoryOnActivated(object sender, EventArgs eventArgs) {
      // Coming back within 3 seconds cancels the pending auto-hide.
      timerTaskHistoryDeactivate.Enabled = false;
    }

    private void FormTaskHistoryOnSaveReportToStorage(object sender, EventArgs eventArgs) {
      if (OnSaveReportToStorage != null) OnSaveReportToStorage(sender, eventArgs);
    }

    private void FormTaskHistoryOnSelectFileNeed(object sender, EventArgs eventArgs) {
      if (OnSelectFileNeed != null) OnSelectFileNeed(sender, eventArgs);
    }

    private void FormTaskHistoryOnOpenProtocolNeed(object sender, EventArgs eventArgs) {
      if (OnOpenProtocolNeed != null) OnOpenProtocolNeed(sender, eventArgs);
    }

    private void FormTaskHistoryOnOpenReportNeed(object sender, EventArgs eventArgs) {
      // The form's own event args are replaced by args with ForceOpenReport set to true.
      if (OnOpenReportNeed != null) OnOpenReportNeed(sender, new ReportManagerEventArgs { ForceOpenReport = true});
    }

    private void FormTaskHistoryOnReportManagerFormMoved(object sender, EventArgs eventArgs) {
      ResortPopups();
    }

    private void FormTaskHistoryOnDeactivate(object sender, EventArgs eventArgs) {
      timerTaskHistoryDeactivate.Enabled = true;
    }

    /// <summary>
    /// This runs on a System.Timers thread, so the hiding is posted to the UI context. The timer is
    /// AutoReset false, so it fires once per deactivation.
    /// </summary>
    private void TaskHistoryDeactivateOnTick(object sender, EventArgs eventArgs) {
      // Hiding is a UI action, so it is posted to the captured context and runs later on that
      // thread. It runs inline only when no context was captured.
      System.Threading.SendOrPostCallback hide = state => {
        m_formTaskHistory.Hide();
        ResortPopups();
      };
      if (m_uiContext != null) m_uiContext.Post(hide, null);
      else hide(null);
    }

    private void FormTaskHistoryOnResize(object sender, EventArgs eventArgs) {
      ResortPopups();
    }

    private void OnContextMenuClose(object sender, EventArgs e) {
      if (OnClose != null) OnClose(this, EventArgs.Empty);
    }

    private void OnContextMenuPopupShow(object sender, EventArgs e) {
      MonoToolStripMenuItem mnu = sender as MonoToolStripMenuItem;
      if (mnu==null) return;
      foreach (var popupForm in m_forms) {
        // The Tag bool set in LoadView chooses the action: true shows hidden popups and false
        // hides all of them.
        if ((bool) mnu.Tag) {
          if (!popupForm.Value.Visible) popupForm.Value.Show();
        }
        else {
          popupForm.Value.Hide();
        }
      }
      ResortPopups();
    }

    private void OnContextMenuOpening(object sender, CancelEventArgs e) {
      ((MonoToolStripMenuItem) m_mnuFormatNotSet).Checked = m_reportFormat == ReportFormatEnum.NotSet;
      ((MonoToolStripMenuItem) m_mnuFormatExcel).Checked = m_reportFormat == ReportFormatEnum.Excel;
      ((MonoToolStripMenuItem) m_mnuFormatExcelX).Checked = m_reportFormat == ReportFormatEnum.ExcelX;
      ((MonoToolStripMenuItem) m_mnuFormatOpenOffice).Checked = m_reportFormat == ReportFormatEnum.OpenOffice;
      ((MonoToolStripMenuItem) m_mnuFormatHtml).Checked = m_reportFormat == ReportFormatEnum.Html;
      // Both Excel variants share the Excel 2003 item's image. NotSet and any unknown value clear
      // the submenu image.
      switch (m_reportFormat) {
        case ReportFormatEnum.NotSet:
          m_mnuFormat.Image = null;
          break;
        case ReportFormatEnum.Excel:
        case ReportFormatEnum.ExcelX:
          m_mnuFormat.Image = m_mnuFormatExcel.Image;
          break;
        case ReportFormatEnum.OpenOffice:
          m_mnuFormat.Image = m_mnuFormatOpenOffice.Image;
          break;
        case ReportFormatEnum.Html:
          m_mnuFormat.Image = m_mnuFormatHtml.Image;
          break;
        default:
          m_mnuFormat.Image = null;
          break;
      }
      // For example, with three hidden popups the item reads with a "(3)" suffix and is enabled.
      // With none it is disabled, and "hide all" is enabled only when at least one popup is
      // visible.
      int hidden = m_forms.Count(form => !form.Value.Visible);
      m_mnuShowHidden.Enabled = hidden > 0;
      m_mnuShowHidden.Text = "Показать свёрнутые задачи" + (hidden > 0 ? string.Format(" ({0})", hidden) : "");
      m_mnuHideAll.Enabled = (m_forms.Count - hidden) > 0;
    }

    private void OnContextMenuFormatChange(object sender, EventArgs e) {
      MonoToolStripItem mnu = (MonoToolStripItem) sender;
      // A Tag that is not a ReportFormatEnum leaves the format unchanged, but the tray icon is
      // reloaded either way.
      if ((mnu.Tag!=null)&&(mnu.Tag is ReportFormatEnum)) m_reportFormat = (ReportFormatEnum) mnu.Tag;
      SetSystrayIcon(m_reportFormat);
    }

    private void OnContextMenuConverterChange(object sender, EventArgs e) {
      MonoToolStripMenuItem mnu = (MonoToolStripMenuItem) sender;
      if ((mnu.Tag != null) && (mnu.Tag is ReportGeneratorSettings.ReportConverterEnum)) m_reportConverter = (ReportGeneratorSettings.ReportConverterEnum) mnu.Tag;
      SetPopupMenuFormatCheck(m_reportConverter);
    }

    private void SetPopupMenuFormatCheck(ReportGeneratorSettings.ReportConverterEnum reportConverter) {
    }

    private void SetSystrayIcon(ReportFormatEnum format) {
      // Excel and ExcelX share one icon. NotSet and any other value fall back to the plain print
      // icon.
      switch (format) {
        case ReportFormatEnum.Excel:
        case ReportFormatEnum.ExcelX:
          m_sysTrayIcon.Icon = ResourceProvider.LoadIcon("print_xls");
          break;
        case ReportFormatEnum.OpenOffice:
          m_sysTrayIcon.Icon = ResourceProvider.LoadIcon("print_oo");
          break;
        case ReportFormatEnum.Html:
          m_sysTrayIcon.Icon = ResourceProvider.LoadIcon("print_e");
          break;
        default:
          m_sysTrayIcon.Icon = ResourceProvider.LoadIcon("print");
          break;
      }
    }

    public void OpenReportList(ReportTask task, bool? external) {
      // Template-only tasks have no report to open.
      if (task.CreateTemplateOnly) return;
      List<string> resultFiles = task.ResultFiles;
      int viewMode = GetViewMode(task, external);
      // Mode 2 (external) needs ResultFiles and mode 1 needs ResultReportBooks. If the needed list
      // is null or empty, an error box is shown and nothing is opened.
      if (((viewMode == 2) && ((resultFiles == null) || (resultFiles.Count == 0))) ||
          ((viewMode == 1) && ((task.ResultReportBooks == null) || (task.ResultReportBooks.Count == 0)))
      ) {
        ChooseBox.Show("В отчёте не найдено ни одного документа.", "Ошибка", ChooseBoxButtons.OK,
            ChooseIcons.Error);
        return;
      }
      OpenReport(task, external);
    }

    private void OpenReport(ReportTask task, bool? external) {
      int viewMode = GetViewMode(task, external);
      // Mode 2 raises OnOpenReportInExternalView. Otherwise OnOpenReportNeed is raised with the
      // task as sender and ForceOpenReport set only for a successful task.
      if (viewMode == 2) {
        if (OnOpenReportInExternalView != null)
          OnOpenReportInExternalView(this, new ReportManagerEventArgs { ReportTask = task });
      } else if (OnOpenReportNeed != null) {
        OnOpenReportNeed(task, new ReportManagerEventArgs {
            ForceOpenReport = task.ResultStatus == GenerateStatusEnum.Successful
        });
      } else {
        // With no OnOpenReportNeed subscriber it retries with external=true. That call takes the
        // mode 2 branch, so the recursion stops after one level.
        OpenReport(task, true);
      }
    }

    private int GetViewMode(ReportTask task, bool? external) {
      // An explicit flag wins: true gives 2 and false gives 1. With null, the task's setting
      // decides.
      return external.HasValue ? (external.Value ? 2 : 1) : GetViewMode(task);
    }

    private int GetViewMode(ReportTask task) {
      // A nonzero OpenReportMethod on the task is used as is. Otherwise the
      // ReportManager_ExternalViewer setting picks 2 when true and 1 when false.
      return (task.OpenReportMethod != 0) ? task.OpenReportMethod : (CustomSettings<SystemSettings, PlatformConfigSection>.Config.ReportManager_ExternalViewer ? 2 : 1);
    }
    
    private void OpenReportExternalView(string filepath, ReportTask task) {
      // Unlike OpenReport, this passes the task as sender and only the file path in the args.
      if (OnOpenReportInExternalView != null)
        OnOpenReportInExternalView(task, new ReportManagerEventArgs {File = filepath});
    }

    private ReportManagerPopupForm GetForm(ReportTask task, bool autoCreate) {
      ReportManagerPopupForm form;
      // An existing form is returned whatever autoCreate says; a missing one yields null only when
      // autoCreate is false.
      if (m_forms.ContainsKey(task.ReportBaseParameters.TaskId))
        form = m_forms[task.ReportBaseParameters.TaskId];
      else {
        if (!autoCreate) return null;
        form = new ReportManagerPopupForm(task, m_icons);
        form.FormClosed -= OnPopupClosed;
        form.FormClosed += OnPopupClosed;
        form.ReportManagerFormMoved -= OnPopupMoved;
        form.ReportManagerFormMoved += OnPopupMoved;
        // The form is shown before it is added to m_forms, so GetNewFormPosition does not count
        // it.
        form.Show(m_screen, GetNewFormPosition());
        m_forms.Add(task.ReportBaseParameters.TaskId, form);
      }
      return form;
    }

    private void ResortPopups() {
      /*
      после скрытия всплывающих окон происходит переупорядочивание оставшихся всплывающих окон
      используя отсортированный словарь
      в ключ попадает значение top окна по порядку
      в значение - само окно
      при отрисовке используется обратный порядок
      так последний добавленный - будет внизу
      все всплывающие окна, смотрящие на 50px влево, смещаются вправо до края экрана
      */
      SortedDictionary<int, ReportManagerPopupForm> activeForms = new SortedDictionary<int, ReportManagerPopupForm>();
      foreach (var form in m_forms) {
        if (!form.Value.Visible) continue;
        // Skips popups whose left edge is more than 50 px left of the docked position, so windows
        // the user dragged away stay put.
        if (form.Value.Left < m_screen.WorkingArea.Left + m_screen.WorkingArea.Width - form.Value.Width - 50) continue;
        var n = form.Value.Top + form.Value.Height / 2;
        // The key is the vertical centre, and ties are bumped by one. Two popups centred at 500
        // get keys 500 and 501, so neither is lost.
        while (activeForms.ContainsKey(n)) {n++;}
        activeForms.Add(n, form.Value);
      }
      // Height is reserved for the history form only when it is visible and its right edge is
      // within 50 px of the screen's right edge.
      int historyHeight = ((m_formTaskHistory != null) && (m_formTaskHistory.Visible)) && ((m_formTaskHistory.Left + m_formTaskHistory.Width + 50) > m_screen.WorkingArea.Left + m_screen.WorkingArea.Width) ? m_formTaskHistory.Height : 0;
      var top = m_screen.WorkingArea.Top + m_screen.WorkingArea.Height - historyHeight - 2;
      foreach (var pair in activeForms.Reverse()) {
        // Example: working area bottom 1000, no history form and two popups 100 px high. top
        // starts at 998, the lowest popup goes to 898 and the next to 796.
        top -= pair.Value.Height + 2;
        pair.Value.SetPosition(m_screen.WorkingArea.Left + m_screen.WorkingArea.Width - pair.Value.Width - 2, top);
      }
      if ((m_formTaskHistory!=null)&&(m_formTaskHistory.Visible)) {
        // A visible history form near the right edge is snapped back to the bottom-right corner, 2
        // px from both edges.
        if (m_formTaskHistory.Left > (m_screen.WorkingArea.Left + m_screen.WorkingArea.Width - m_formTaskHistory.Width - 50)) 
          m_formTaskHistory.SetPosition(m_screen.WorkingArea.Left + m_screen.WorkingArea.Width - m_formTaskHistory.Width - 2, m_screen.WorkingArea.Top + m_screen.WorkingArea.Height - m_formTaskHistory.Height - 2);
      }
    }

    private int? GetNewFormPosition() {
      // Starts 2 px above the working-area bottom and moves above a visible history form wherever
      // that form sits. For example, with bottom 1000 and a 300 px history form, it starts at 698.
      int formTop = m_screen.WorkingArea.Top + m_screen.WorkingArea.Height - 2;
      if (m_formTaskHistory != null && m_formTaskHistory.Visible)
        formTop -= m_formTaskHistory.Height;
      foreach (var form in m_forms) {
        if (!form.Value.Visible) continue;
        // Only visible popups within 450 px of the right edge count. The highest top among them
        // becomes the result, so a popup at Y 600 turns 698 into 600.
        if (form.Value.Location.X < m_screen.WorkingArea.Left + m_screen.WorkingArea.Width - 450) continue;
        if (formTop > (form.Value.Location.Y))
          formTop = form.Value.Location.Y;
      }
      return formTop;
    }

    private void OnPopupMoved(object sender, EventArgs eventArgs) {
      ResortPopups();
    }

    private void OnPopupClosed(object sender, EventArgs e) {
      var report = (ReportManagerPopupForm) sender;
      // Result actions run only for StartPrint tasks that do not have DisableResultAction set.
      if (report.Task.ViewMode.InList(ReportManagerViewMode.StartPrint)) {
        if (!report.Task.DisableResultAction) {
          // если задача была успешно выполнена:
          if ((!report.Canceled)&&(report.Task.ResultStatus == GenerateStatusEnum.Successful)) {
            if (!report.Task.CreateTemplateOnly) {
              // Computes the same mode as GetViewMode(task); passing it as a bool fixes the choice
              // for OpenReportList.
              int viewMode = report.Task.OpenReportMethod != 0 ? report.Task.OpenReportMethod : (CustomSettings<SystemSettings, PlatformConfigSection>.Config.ReportManager_ExternalViewer ? 2 : 1);

              if (report.Task.ProgressType != ReportTaskPingEnum.Aborted) {
                // то открываем результирующие файлы
                OpenReportList(report.Task, viewMode == 2);
              }
            }
            else {
              // иначе открываем документ в редакторе
              if (OnOpenTemplateNeed != null)
                OnOpenTemplateNeed(report.Task, null);
            }
          }
          // если данных для генерации, по запросу не было найдено
          if (report.Task.ResultStatus == GenerateStatusEnum.DataEmpty) {
            // если в событии,получении протокола, было задано сообщение для пользователя об отсутствии данных
            if (!string.IsNullOrEmpty(report.Task.DataEmptyMessage)) {
              // то вызываем событие
              if (OnOpenProtocolNeed != null)
                OnOpenProtocolNeed(report.Task, null);
            }
          }

          // A cancelled task that was not force-closed, or any task with an error, opens its
          // protocol.
          if (((!report.ForceClosed)&&(report.Task.ResultStatus == GenerateStatusEnum.Canceled))||(report.Task.ResultStatus == GenerateStatusEnum.Error)) {
            if (OnOpenProtocolNeed != null)
              OnOpenProtocolNeed(report.Task, null);
          }
        }
      }
      // Whatever the outcome, subscribers get the task id as sender. The entry is then removed and
      // the remaining popups are stacked again.
      if (OnTaskCancel != null) OnTaskCancel(report.Task.ReportBaseParameters.TaskId, EventArgs.Empty);
      if (m_forms.ContainsKey(report.Task.ReportBaseParameters.TaskId)) m_forms.Remove(report.Task.ReportBaseParameters.TaskId);
      ResortPopups();
    }
  }
}
