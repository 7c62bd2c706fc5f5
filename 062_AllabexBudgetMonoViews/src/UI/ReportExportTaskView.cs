using System;
using System.Collections.Generic;

using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Views;
using Allabex.Core;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Budget.Views;
using Allabex.Budget.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Meta.DomainObjects;
using Allabex.Core.ReportManager.Enumerators;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Budget.MonoViews.UI
{
  /// <summary>
  /// Editor for a report-export task's settings. Draw binds the controls to a
  /// ReportExportTaskSettings object, the Load handler configures the report-package picker, and
  /// the two SetReports overloads replace the report list.
  /// </summary>
  public class ReportExportTaskView : BaseDocumentEditView, IReportExportTaskView
  {
    #region ReportExportEvent event
    public event EventHandler<ReportExportDataEventArgs> ReportExportEvent;
    #endregion

    #region Поля
    /// <summary>
    /// Set by Draw and read by the Load handler to disable the dictionary buttons. It stays false,
    /// so the buttons stay enabled, if Load runs before Draw.
    /// </summary>
    private bool m_readOnlySettings = false;
    /// <summary>
    /// Assigned only in Draw. Both SetReports overloads dereference it, so they must not be called
    /// before Draw.
    /// </summary>
    private ReportExportTaskSettings m_taskSettings;
    #endregion

    #region Коструктор
    public ReportExportTaskView()
    {
      InitializeComponent();

      // формат отчетов
      MonoValueListItem item1 = new MonoValueListItem() { DataValue = ReportFormatEnum.xls, DisplayText = "Excel 2003 (xls)" },
                        item2 = new MonoValueListItem() { DataValue = ReportFormatEnum.xlsx, DisplayText = "Excel 2007 и выше (xlsx)" };

      // xls is added first, so index 0 makes xls the default until the ReportFormat binding in
      // Draw sets the value from the settings.
      uceReportFormat.Items.AddRange(new MonoValueListItem[] { item1, item2 });
      uceReportFormat.DropDownStyle = MonoDropDownStyle.DropDownList;
      uceReportFormat.SelectedIndex = 0;
    }
    #endregion

    #region Свойства

    /// <summary>
    /// Тултип менеджэр
    /// </summary>
    public override MonoToolTipManager ToolTipManager
    {
      get
      {
        return ultraToolTipManager1;
      }
    }
    #endregion

    #region Методы публичные

    /// <summary>
    /// Реализация метода Draw для этой формы. Устанавливает прицепку к источникам данных
    /// </summary>
    public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
    {
      // Any other view state is ignored completely: nothing is bound and base.Draw is not called.
      if (!(viewState is TaskSettingsViewState))
        return;

      m_readOnlySettings = ((TaskSettingsViewState)viewState).ReadOnlySettings;

      if (m_readOnlySettings)
      {
        uteReports.ReadOnly =
          unePeriodOffset.ReadOnly = uceReportFormat.ReadOnly = ksFileChooser.ReadOnly = true;
        // The check box has no ReadOnly setting here, so it is disabled instead.
        cheditPrimaryService.Enabled = false;
      }

      m_taskSettings = (ReportExportTaskSettings)((TaskSettingsViewState)viewState).Settings;

      uteReports.Text = GetReports(m_taskSettings.ReportExport);

      // With OnPropertyChanged, each edit is written into m_taskSettings at once, not only when
      // focus leaves the control.
      ksFileChooser.DataBindings.Add("Text", m_taskSettings, "Path").DataSourceUpdateMode = Allabex.Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
      unePeriodOffset.DataBindings.Add("Value", m_taskSettings, "PeriodOffset").DataSourceUpdateMode = Allabex.Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
      cheditPrimaryService.DataBindings.Add("Checked", m_taskSettings, "PrimaryService").DataSourceUpdateMode = Allabex.Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
      uceReportFormat.DataBindings.Add("Value", m_taskSettings, "ReportFormat").DataSourceUpdateMode = Allabex.Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;

      // Folder mode is set before Initialize so the chooser is set up as a directory picker.
      ksFileChooser.UseAsFolderChooser = true;

      ksFileChooser.Initialize(ToolTipManager);

      base.Draw(viewState);
    }

    // Вывод
    private static string GetReports(Dictionary<int, string> reports)
    {
      // Joins the report names with ";" plus CRLF, in the dictionary's enumeration order. For
      // example, {1:"A", 2:"B"} gives "A;\r\nB", and an empty dictionary gives an empty string.
      string text = string.Empty;

      foreach (string s in reports.Values)
      {
        if (!string.IsNullOrEmpty(text))
        {
          text += ";" + "\r\n";
        }

        text += s;
      }
      return text;
    }

    // Задает возможные отчеты для выгрузки
    public void SetReports(SerializableDictionary<int, string> reports)
    {
      // Replaces the whole export list and then redraws the text, so the box and the settings show
      // the same reports.
      m_taskSettings.ReportExport = reports;

      uteReports.Text = GetReports(m_taskSettings.ReportExport);
    }

    // Действия на загрузку формы
    private void ReportExportTaskView_Load(object sender, EventArgs e)
    {
      // стави текст выгрузки на сервис первичных документов
      cheditPrimaryService.Text = "Выгрузить на сервис первичных документов";

      // Нужны колонки "CHECKED", "NAME"
      var visibleFields = new Dictionary<string, string>() { { "CHECKED", "M" }, { "NAME", "Наименование" } };

      // Контрол выбора пакетов отчетов
      var tableParams = new SerializableStringDictionary() { { "cMode", "squery_union" } };
      // The picker's dictionary comes from the "getDict" function, which calls the stored
      // procedure dbo.squery_spisok with cMode=squery_union, Mode 2 and caching turned off.
      var schema = new ControlSchema2()
      {
        DictionaryCode = "ReportExport",
        ControlDictionaryMethod = new Functions()
        {
          Items = new FunctionsFunction[]
          {
            new FunctionsFunction()
            {
              Name = "getDict",
              Param = new FunctionsFunctionParam[]
              {
                new FunctionsFunctionParam() {Name = "SPName", Type = "string", Value = "dbo.squery_spisok"},
                new FunctionsFunctionParam() {Name = "SPParams", Type = "string", ObjectValue = tableParams},
                new FunctionsFunctionParam() {Name = "Mode", Type = "string", Value = "2"},
                new FunctionsFunctionParam() {Name = "CacheOff", Type = "string", Value = "true"}
              }
            }
          }
        }
      };

      uteReports.Schema = schema;
      uteReports.DictionaryName = "Пакеты отчетов";
      uteReports.VisibleFields = visibleFields;
      // Schema, DictionaryName and VisibleFields are assigned before Initialize, which reads them.
      uteReports.Initialize();

      uteReports.DictionaryCallEvent += DictionaryCallEventHandler;

      // Depends on Draw having already set m_readOnlySettings; otherwise the buttons stay enabled.
      uteReports.DisableButtonDict(m_readOnlySettings);

      ksFileChooser.DisableButtonDict(m_readOnlySettings);
    }

    // При отметки выгрузкa на сервис
    private void cheditPrimaryService_CheckedChanged(object sender, EventArgs e)
    {
      // While upload to the primary-documents service is checked, the export directory chooser is
      // disabled. Unchecking enables it again.
      ksFileChooser.Enabled = !cheditPrimaryService.Checked;
    }

    // Получает список отчетов для выгрузки
    public void SetReports(List<Dictionary<string, object>> selectedRecords)
    {
      // Clearing first makes the selection replace the earlier rows instead of adding to them.
      m_taskSettings.ReportData.Rows.Clear();

      foreach (var record in selectedRecords)
      {
             // name_var and link_var are optional and become empty strings when missing. "link"
             // and "name" are read without a check, so a record without them throws
             // KeyNotFoundException.
             string name_var = string.Empty, 
                   link_var = string.Empty;

        if (record.ContainsKey("name_var"))
          name_var = record["name_var"].ToString();
        if (record.ContainsKey("link_var"))
          link_var = record["link_var"].ToString();

        // The row is filled in order: 0, link, link_var, name, name_var. That order must match the
        // column order of ReportData.
        m_taskSettings.ReportData.Rows.Add(new object[] { 0, record["link"], link_var, record["name"], name_var });

      }


    }
    #endregion

    #region Код конструктора

    private System.ComponentModel.IContainer components = null;

    private KSPanel ksPanel1;
    private MonoNumericEditor unePeriodOffset;
    private MonoLabel ultraLabel3;
    private KSFileChooser2 ksFileChooser;
    private MonoLabel ultraLabel2;
    private MonoLabel ultraLabel1;
    private KSTextBox2 uteReports;
    private MonoCheckEditor cheditPrimaryService;
    private MonoToolTipManager ultraToolTipManager1;
    private MonoComboEditor uceReportFormat;
    private MonoLabel ultraLabel4;

    /// <summary>
    /// Disposes the designer component container, which holds the tooltip manager's resources,
    /// before the base class cleanup.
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
    /// Builds the layout. uteReports starts read-only and multiline, and unePeriodOffset has a
    /// minimum of 0 and shows "0" when empty.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      MonoAppearance appearance1 = new MonoAppearance();
      MonoAppearance appearance2 = new MonoAppearance();
      MonoAppearance appearance3 = new MonoAppearance();
      MonoAppearance appearance4 = new MonoAppearance();
      this.ksPanel1 = new KSPanel();
      this.uceReportFormat = new MonoComboEditor();
      this.ultraLabel4 = new MonoLabel();
      this.cheditPrimaryService = new MonoCheckEditor();
      this.uteReports = new KSTextBox2();
      this.unePeriodOffset = new MonoNumericEditor();
      this.ultraLabel3 = new MonoLabel();
      this.ksFileChooser = new KSFileChooser2();
      this.ultraLabel2 = new MonoLabel();
      this.ultraLabel1 = new MonoLabel();
      this.ultraToolTipManager1 = new MonoToolTipManager();
      this.ksPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.uceReportFormat)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cheditPrimaryService)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteReports)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.unePeriodOffset)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ksFileChooser)).BeginInit();
      this.SuspendLayout();
      // 
      // ksPanel1
      // 
      this.ksPanel1.AutoScroll = false;
      this.ksPanel1.Controls.Add(this.uceReportFormat);
      this.ksPanel1.Controls.Add(this.ultraLabel4);
      this.ksPanel1.Controls.Add(this.cheditPrimaryService);
      this.ksPanel1.Controls.Add(this.uteReports);
      this.ksPanel1.Controls.Add(this.unePeriodOffset);
      this.ksPanel1.Controls.Add(this.ultraLabel3);
      this.ksPanel1.Controls.Add(this.ksFileChooser);
      this.ksPanel1.Controls.Add(this.ultraLabel2);
      this.ksPanel1.Controls.Add(this.ultraLabel1);
      this.ksPanel1.Dock = MonoDockStyle.Fill;
      this.ksPanel1.Location = new System.Drawing.Point(0, 0);
      this.ksPanel1.Name = "ksPanel1";
      this.ksPanel1.Padding = new MonoPadding(3, 3, 1, 1);
      this.ksPanel1.Size = new System.Drawing.Size(476, 279);
      this.ksPanel1.TabIndex = 0;
      // 
      // uceReportFormat
      // 
      this.uceReportFormat.Location = new System.Drawing.Point(175, 199);
      this.uceReportFormat.Name = "uceReportFormat";
      this.uceReportFormat.Size = new System.Drawing.Size(159, 21);
      this.uceReportFormat.TabIndex = 17;
      // 
      // ultraLabel4
      // 
      appearance1.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel4.Appearance = appearance1;
      this.ultraLabel4.Location = new System.Drawing.Point(6, 203);
      this.ultraLabel4.Name = "ultraLabel4";
      this.ultraLabel4.Size = new System.Drawing.Size(163, 23);
      this.ultraLabel4.TabIndex = 16;
      this.ultraLabel4.Text = "Формат печати:";
      // 
      // cheditPrimaryService
      // 
      this.cheditPrimaryService.Location = new System.Drawing.Point(175, 146);
      this.cheditPrimaryService.Name = "cheditPrimaryService";
      this.cheditPrimaryService.Size = new System.Drawing.Size(289, 20);
      this.cheditPrimaryService.TabIndex = 15;
      this.cheditPrimaryService.Text = "ultraCheckEditor1";
      this.cheditPrimaryService.CheckedChanged += new System.EventHandler(this.cheditPrimaryService_CheckedChanged);
      // 
      // uteReports
      // 
      this.uteReports.AllowEmpty = false;
      this.uteReports.AltVisible = false;
      this.uteReports.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
      this.uteReports.DictionaryEnabled = false;
      this.uteReports.DictionaryName = null;
      this.uteReports.DisableChangeBackColor = false;
      this.uteReports.DoNotShowSelectForm = false;
      this.uteReports.KSControls = null;
      this.uteReports.LabelControl = null;
      this.uteReports.Location = new System.Drawing.Point(12, 35);
      this.uteReports.Multiline = true;
      this.uteReports.Name = "uteReports";
      this.uteReports.OutcomeInfo = null;
      this.uteReports.ProfileKey = null;
      this.uteReports.ReadOnly = true;
      this.uteReports.SaveTextInProfile = false;
      this.uteReports.Schema = null;
      this.uteReports.Size = new System.Drawing.Size(452, 105);
      this.uteReports.TabIndex = 1;
      this.uteReports.VisibleFields = null;
      // 
      // unePeriodOffset
      // 
      this.unePeriodOffset.Location = new System.Drawing.Point(175, 229);
      this.unePeriodOffset.MinValue = 0;
      this.unePeriodOffset.Name = "unePeriodOffset";
      this.unePeriodOffset.NullText = "0";
      this.unePeriodOffset.PromptChar = ' ';
      this.unePeriodOffset.Size = new System.Drawing.Size(47, 21);
      this.unePeriodOffset.TabIndex = 3;
      // 
      // ultraLabel3
      // 
      appearance2.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel3.Appearance = appearance2;
      this.ultraLabel3.Location = new System.Drawing.Point(6, 233);
      this.ultraLabel3.Name = "ultraLabel3";
      this.ultraLabel3.Size = new System.Drawing.Size(163, 23);
      this.ultraLabel3.TabIndex = 14;
      this.ultraLabel3.Text = "Смещение (дней):";
      // 
      // ksFileChooser
      // 
      this.ksFileChooser.AllowEmpty = false;
      this.ksFileChooser.AltVisible = false;
      this.ksFileChooser.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
      this.ksFileChooser.DictionaryEnabled = false;
      this.ksFileChooser.DictionaryName = null;
      this.ksFileChooser.DisableChangeBackColor = false;
      this.ksFileChooser.DoNotShowSelectForm = false;
      this.ksFileChooser.InitialDirectory = null;
      this.ksFileChooser.KSControls = null;
      this.ksFileChooser.LabelControl = null;
      this.ksFileChooser.Location = new System.Drawing.Point(175, 172);
      this.ksFileChooser.Name = "ksFileChooser";
      this.ksFileChooser.OutcomeInfo = null;
      this.ksFileChooser.ProfileKey = null;
      this.ksFileChooser.SaveTextInProfile = false;
      this.ksFileChooser.Schema = null;
      this.ksFileChooser.Size = new System.Drawing.Size(289, 21);
      this.ksFileChooser.TabIndex = 2;
      this.ksFileChooser.UseAsFolderChooser = false;
      this.ksFileChooser.VisibleFields = null;
      // 
      // ultraLabel2
      // 
      appearance3.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel2.Appearance = appearance3;
      this.ultraLabel2.Location = new System.Drawing.Point(6, 174);
      this.ultraLabel2.Name = "ultraLabel2";
      this.ultraLabel2.Size = new System.Drawing.Size(163, 23);
      this.ultraLabel2.TabIndex = 12;
      this.ultraLabel2.Text = "Директория для выгрузки:";
      // 
      // ultraLabel1
      // 
      this.ultraLabel1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
      appearance4.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel1.Appearance = appearance4;
      this.ultraLabel1.Location = new System.Drawing.Point(6, 6);
      this.ultraLabel1.Name = "ultraLabel1";
      this.ultraLabel1.Size = new System.Drawing.Size(458, 23);
      this.ultraLabel1.TabIndex = 10;
      this.ultraLabel1.Text = "Отчеты для выгрузки:";
      // 
      // ReportExportTaskView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
      this.Size = new System.Drawing.Size(476, 279);
      this.Controls.Add(this.ksPanel1);
      this.Name = "ReportExportTaskView";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.ReportExportTaskView_Load);
      this.ksPanel1.ResumeLayout(false);
      this.ksPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.uceReportFormat)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cheditPrimaryService)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteReports)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.unePeriodOffset)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ksFileChooser)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
