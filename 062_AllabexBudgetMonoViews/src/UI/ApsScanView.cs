/*
 * Shows scanned documents in a checkable grid on the "scan" tab and an HTML exchange log on the
 * "protocol" tab, and turns user actions into view events for subscribers to handle. The
 * designer's 500 ms System.Timers timer calls TimerScanTick, which raises Scan while m_scan is
 * true and CheckImportStatus after SetStatusStartImport clears it. Before raising Import,
 * ShowScanDoc, ParsingPurpose or DeleteScanDoc, the checked rows' "link" values are copied into
 * Links, so subscribers read the selection from there. During an import the host container is
 * fogged and its cancel button is routed to CancelImport; SetStatusFinishImport undoes this and
 * NewScan returns to scanning.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.Views;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.MonoViews.Abstract.ButtonCollection;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Budget.DomainControllers.Models.EOD;

namespace Allabex.Budget.MonoViews.UI
{
    public partial class ApsScanView : NestedFormViewScaledByFont, IApsScanView
    {
        /// <summary>
        /// Chooses what each timer tick raises: true means Scan, false means CheckImportStatus. The
        /// constructor and NewScan set it true and SetStatusStartImport sets it false; SetStatus
        /// writes progress only while it is false.
        /// </summary>
        bool m_scan;

        #region first params
        public ApsScanView()
        {
            m_scan = true;
            InitializeComponent();
            Icon = Core.ResourceProvider.ResourceProvider.LoadIconFromImage("scan_pp");
            Name = "ApsScan";
        }

        /// <summary>
        /// Snapshot of the checked grid rows' "link" column, taken just before a selection-based
        /// event is raised; it is not kept in step with later check changes.
        /// </summary>
        public List<string> Links { get; set; }

        /// <summary>
        /// The getter returns the cached m_htmlText, not the browser's content; the setter updates
        /// both, so the sys-info tool can test for an existing log without reading the browser.
        /// </summary>
        public string HtmlText
        {
            get
            {
                return m_htmlText;
            }
            set
            {
                htmlBrowser1.HtmlText = value;
                m_htmlText = value;
            }
        }

        private string m_htmlText;
        #endregion

        #region event
        /// <summary>
        /// Scan, Import and CheckImportStatus are null-checked before raising; the others are
        /// invoked directly, so a handler must be attached before the matching tool or button can
        /// be used.
        /// </summary>
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> Scan;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> Import;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> CheckImportStatus;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> BreakImport;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> ParsingPurpose;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> SettingScan;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> SysInfoLastImport;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> ShowScanDoc;
        public event Core.Views.Events.ViewEventHandler<IApsScanView, EventArgs> DeleteScanDoc;
        #endregion

        #region UIFunc
        /// <summary>
        /// Sets tool images by key on the first toolbar, binds the grid and adds a hidden "_Cancel"
        /// host button that SetStatusStartImport later looks up by key, so Draw must run before an
        /// import starts.
        /// </summary>
        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            ToolbarUtils.Configure(ultraToolbarsManager);
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolScan"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("scan_pp");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolImport"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("import");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolShowDoc"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("form_doc");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolParsingPurpose"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("bk_2_refresh");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolDelete"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("delete");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolInverse"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("galka");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolUnmarkAll"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("unmark");
            ultraToolbarsManager.Toolbars[0].Tools["ButtonToolSettings"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("settings");
            ultraToolbarsManager.Toolbars[0].Tools["PopupMenuToolSysInfo"].Image = Core.ResourceProvider.ResourceProvider.LoadImage("sysinfo");

            // OutcomeInfo must be an ApsScanModel whose Data holds at least one table; only the
            // first table is shown.
            var data = ((ApsScanModel)OutcomeInfo).Data.Tables[0];
            ksGrid2.DataBind(data);

            GridUtils.Configure(ksGrid2.MonoGrid);
            GridUtils.SetColumnProperties(ksGrid2.MonoGrid, false, true);
            // GridUtils.CellChecked is a static event, so this subscription keeps the view
            // reachable until OnFormViewClosing removes it.
            SubscribeGridEvents();

            // Starts on the scan tab; ShowTabPage also hides the protocol tab.
            ShowTabPage("scan");
            if (HostContainer != null)
            {
                ((MonoHostContainer)HostContainer).Buttons.Add(new ButtonWrapper() { Key = "_Cancel", Text = "Отмена", Visible = false });
            }

            base.Draw(viewState);
        }

        protected void SubscribeGridEvents()
        {
            GridUtils.CellChecked += OnUltraGridCellChange;
        }

        protected void UnsubscribeGridEvents()
        {
            GridUtils.CellChecked -= OnUltraGridCellChange;
        }

        /// <summary>
        /// Any check change re-evaluates which row-dependent tools are enabled.
        /// </summary>
        private void OnUltraGridCellChange(object sender, MonoCellEventArgs e)
        {
            UpdateButton();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (OutcomeInfo != null)
            {
                // A non-empty Title on the ApsScanIdentifier replaces the designer caption; an
                // empty or null one keeps it.
                if (!string.IsNullOrEmpty(((ApsScanIdentifier)OutcomeInfo.OutcomeIdentifier).Title))
                {
                    Text = ((ApsScanIdentifier)OutcomeInfo.OutcomeIdentifier).Title;
                }
                   
            } 
        }

        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
        {
            base.OnFormViewClosing(sender, e);
            this.UnsubscribeGridEvents();
        }

        /// <summary>
        /// Puts the status text in the top label and disables the Scan tool, then refreshes the
        /// row-dependent tools.
        /// </summary>
        public void Initialize(bool initialized, string text)
        {
            ultraLabel3.Text = text;
            ultraToolbarsManager.Tools["ButtonToolScan"].SharedProps.Enabled = false;
            UpdateView();
        }

        /// <summary>
        /// Activates the named tab and hides every other one, so only one tab is ever visible;
        /// tabName must be "scan" or "protocol".
        /// </summary>
        public void ShowTabPage(string tabName)
        {
            ultraTabControl1.ActiveTab = ultraTabControl1.Tabs[tabName];
         
            foreach (var tab in ultraTabControl1.Tabs)
            {
                tab.Visible = tab.Key == tabName;
            }

        }

        /// <summary>
        /// Send runs the lambda on the main thread and waits for it, so this is callable from the
        /// timer's pool thread. Clearing m_scan makes following ticks raise CheckImportStatus.
        /// </summary>
        public void SetStatusStartImport()
        {
            MainThreadSynchronizationContext.Send((e) => 
            {
                btnImport.Enabled = false;
                ultraToolbarsManager.Enabled = false;
                m_scan = false;
                if (HostContainer != null)
                {
                    // Fogging only when not already fogged keeps repeated calls from attaching
                    // CancelImport more than once.
                    if (!HostContainer.IsFogged)
                    {
                        MonoHostContainer hostContainer = (MonoHostContainer)HostContainer;

                        hostContainer.Fog();
                        hostContainer.StartAnimation();
                        // Swaps the host's own "CANCEL" button for the "_Cancel" button added in
                        // Draw, whose clicks reach CancelImport.
                        hostContainer.Buttons["CANCEL"].Visible = false;
                        hostContainer.Buttons["_Cancel"].Visible = true;
                        hostContainer.ButtonsVisible = true;
                        hostContainer.ButtonClick += this.CancelImport;
                    }
                }
            }
            , null);
        }

        /// <summary>
        /// Re-enables the toolbar with only Scan active; row tools stay off until UpdateButton
        /// runs. m_scan is left false here, so ticks keep raising CheckImportStatus until NewScan.
        /// </summary>
        public void SetStatusFinishImport()
        {

            
            MainThreadSynchronizationContext.Send((e) 
                =>
                {
                    ultraToolbarsManager.Enabled = true;
                    ultraToolbarsManager.Tools["ButtonToolScan"].SharedProps.Enabled = true;
                    ultraToolbarsManager.Tools["ButtonToolDelete"].SharedProps.Enabled = false;
                    ultraToolbarsManager.Tools["ButtonToolInverse"].SharedProps.Enabled = false;
                    ultraToolbarsManager.Tools["ButtonToolUnmarkAll"].SharedProps.Enabled = false;
                    ultraToolbarsManager.Tools["ButtonToolShowDoc"].SharedProps.Enabled = false;
                    ultraToolbarsManager.Tools["ButtonToolImport"].SharedProps.Enabled = false;
                    ultraToolbarsManager.Tools["ButtonToolParsingPurpose"].SharedProps.Enabled = false;
                    if (HostContainer != null)
                    {
                        // Mirrors SetStatusStartImport: acts only when fogged, restores "CANCEL"
                        // and detaches CancelImport.
                        if (HostContainer.IsFogged)
                        {
                            MonoHostContainer hostContainer = (MonoHostContainer)HostContainer;

                            hostContainer.Buttons["_Cancel"].Visible = false;
                            hostContainer.Buttons["CANCEL"].Visible = true;
                            hostContainer.ButtonsVisible = false;
                            hostContainer.StopAnimation();
                            hostContainer.Unfog();
                            hostContainer.ButtonClick -= this.CancelImport;
                        }
                    }
                }
                , null);
        }

        /// <summary>
        /// Enabling the timer starts the 500 ms ticks handled by TimerScanTick.
        /// </summary>
        public void StartTimer()
        {
            m_TimerScan.Enabled = true;
        }

        public void StopTimer()
        {
            m_TimerScan.Enabled = false;
        }

        /// <summary>
        /// Splits on CRLF, dropping empty pieces; the first line goes to ultraLabel1 and the second
        /// to the red ultraLabel2 only when there are exactly two. "Found 3\r\nBad file" fills both
        /// labels; "A\r\nB\r\nC" leaves ultraLabel2 empty. text must contain at least one non-empty
        /// line for parsedString[0] to exist.
        /// </summary>
        public void AddRow(bool error, string text)
        {
            var parsedString = text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            ultraLabel1.Text = parsedString[0];
            ultraLabel2.Text = parsedString.Length != 2 ? "" : parsedString[1];

            UpdateButton();
        }

        public void UpdateView()
        {
            UpdateButton();
        }

        /// <summary>
        /// Delete, Inverse and UnmarkAll depend only on the grid having any row; Import and ShowDoc
        /// are not touched here.
        /// </summary>
        public void UpdateButton()
        {
            bool enable = ksGrid2.MonoGrid.Rows.Count > 0;
            ultraToolbarsManager.Tools["ButtonToolDelete"].SharedProps.Enabled = enable;
            ultraToolbarsManager.Tools["ButtonToolInverse"].SharedProps.Enabled = enable;
            ultraToolbarsManager.Tools["ButtonToolUnmarkAll"].SharedProps.Enabled = enable;
        }

        /// <summary>
        /// Switching tabs hides the scan tab until ShowTabPage("scan") or NewScan.
        /// </summary>
        public void ShowHtmlLog(string html)
        {
            ShowTabPage("protocol");
            HtmlText = html;
        }

        /// <summary>
        /// Обновление статуса импорта
        /// </summary>
        /// <param name="text"></param>
        /// <param name="progress"></param>
        public void SetStatus(string text, int progress)
        {
            // Progress reaches the host's text only during an import; for "Import" and 40 it shows
            // "Import", a line break and "40%". HostContainer must be a MonoHostContainer here.
            MainThreadSynchronizationContext.Send((e) =>
            {
                if (!m_scan)
                {
                    ((MonoHostContainer)this.HostContainer).Text = text + "\n" + progress + "%";
                }
            }, null);
        }

        #endregion

        #region UIEvent

        /// <summary>
        /// BreakImport is raised first so subscribers stop the import, then the UI is restored and
        /// NewScan sets m_scan so ticks go back to raising Scan.
        /// </summary>
        public void CancelImport(object sender, ButtonEventArgs e)
        {
            BreakImport(this, new EventArgs());
            SetStatusFinishImport();
            NewScan();
        }

        private void UltraButtonScanClick(object sender, EventArgs e)
        {
            NewScan();
        }

        private void NewScan()
        {
            // Resetting m_scan makes the next tick raise Scan again.
            m_scan = true;
            ShowTabPage("scan");
            ultraLabel1.Text = "";
            ultraLabel2.Text = "";
            ultraToolbarsManager.Tools["ButtonToolScan"].SharedProps.Enabled = false;
            UpdateButton();
            // Removing before adding leaves exactly one handler whether or not ImportBegin had
            // unsubscribed; removing an absent handler does nothing.
            UnsubscribeGridEvents();
            SubscribeGridEvents();
        }

        private void BtnImportClick(object sender, EventArgs e)
        {
            ImportBegin(sender, e);
        }

        /// <summary>
        /// Grid events are unsubscribed so check changes during the import don't touch the toolbar;
        /// NewScan subscribes them again.
        /// </summary>
        private void ImportBegin(object sender, EventArgs e)
        {
            Links = GridUtils.GetCheckedLinks(ksGrid2.MonoGrid, "link");
            UnsubscribeGridEvents();

            if (Import != null)
            {
                Import(this, e);
            }
        }

        private void UltraToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
        {
            var tag = e.Tool.Key;

            if (tag != null)
            {
                switch (tag)
                {
                    case "ButtonToolScan":
                        NewScan();
                        break;
                    case "ButtonToolImport":
                        ImportBegin(sender, e);
                        break;
                    case "ButtonToolShowDoc":
                        Links = GridUtils.GetCheckedLinks(ksGrid2.MonoGrid, "link");

                        // The documents are shown only when at least one row is checked.
                        if (Links.Any())
                        {
                            ShowScanDoc(this, new EventArgs());
                        }
                        break;
                    case "ButtonToolParsingPurpose":
                        Links = GridUtils.GetCheckedLinks(ksGrid2.MonoGrid, "link");

                        // Raised even when no row is checked, so Links may be empty.
                        ParsingPurpose(this, new EventArgs());
                        break;
                    case "ButtonToolDelete":
                        DeleteDoc();
                        break;
                    case "ButtonToolInverse":
                        GridUtils.Inverse(ksGrid2.MonoGrid);
                        break;
                    case "ButtonToolMarkAll":
                        GridUtils.SelectAll(ksGrid2.MonoGrid, true);
                        break;
                    case "ButtonToolMarkTop":
                        GridUtils.GridCheckFromStartTillCurrent(ksGrid2.MonoGrid);
                        break;
                    case "ButtonToolMarkRest":
                        GridUtils.GridCheckFromCurrentTillEnd(ksGrid2.MonoGrid);
                        break;
                    case "ButtonToolMarkBetween":
                        GridUtils.GridCheckBetweenSelected(ksGrid2.MonoGrid);
                        break;
                    case "ButtonToolUnmarkAll":
                        GridUtils.SelectAll(ksGrid2.MonoGrid, false);
                        break;
                    case "ButtonToolSettings":
                        SettingScan(this, new EventArgs());
                        break;
                    // Both the popup and its single item behave the same. With a cached log the
                    // toolbar is put in the post-import state; SysInfoLastImport is raised either
                    // way.
                    case "PopupMenuToolSysInfo":
                    case "ButtonToolSysInfoCurrent":
                    {
                        if (!String.IsNullOrEmpty(HtmlText))
                        {
                            ultraToolbarsManager.Tools["ButtonToolScan"].SharedProps.Enabled = true;
                            ultraToolbarsManager.Tools["ButtonToolImport"].SharedProps.Enabled = false;
                            ultraToolbarsManager.Tools["ButtonToolShowDoc"].SharedProps.Enabled = false;
                            ultraToolbarsManager.Tools["ButtonToolDelete"].SharedProps.Enabled = false;
                            ultraToolbarsManager.Tools["ButtonToolInverse"].SharedProps.Enabled = false;
                            ultraToolbarsManager.Tools["ButtonToolUnmarkAll"].SharedProps.Enabled = false;
                        }
                        SysInfoLastImport(this, new EventArgs());
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// No checked rows shows a notice; one row asks about a single document and more than one
        /// about all checked ones; DeleteScanDoc is raised only on Yes.
        /// </summary>
        private void DeleteDoc()
        {
            Links = GridUtils.GetCheckedLinks(ksGrid2.MonoGrid, "link");
            if (Links.Count == 0)
            {
                ChooseBox.Show("Выберите документы", "Внимание", ChooseIcons.Information);
            }
            else
            {
                if (ChooseBox.Show(Links.Count > 1 ? "Удалить отмеченные документы?" : "Удалить документ?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Information) == ChooseBoxDialogResult.Yes)
                {
                    DeleteScanDoc(this, new EventArgs());
                }
            }

        }

        /// <summary>
        /// No SynchronizingObject is set on the System.Timers timer, so this runs on a pool thread;
        /// UI changes made by handlers must go through MainThreadSynchronizationContext as the
        /// SetStatus methods do.
        /// </summary>
        private void TimerScanTick(object sender, EventArgs e)
        {
            if (m_scan)
            {
                if (Scan != null)
                {
                    Scan(this, e);
                }
            }
            else
            {
                if (CheckImportStatus != null)
                {
                    CheckImportStatus(this, e);
                }
            }
        }

        #endregion
    }
}
