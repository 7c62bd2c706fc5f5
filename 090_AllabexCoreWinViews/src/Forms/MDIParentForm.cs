/*
 * Builds the shell's main window in code: a tabbed MDI manager for child windows, a navigator tree
 * in a left panel with a splitter, a toolbars manager for the main menu, and a status bar. The
 * constructor registers the form and its tree as the main menu and navigator views. It also
 * subscribes to background operation events, which OnFormClosed detaches again. Start-up runs
 * OnBeforeStartUp during load and OnAfterStartUp after MainFormShown, and closing is relayed to
 * MainFormClosing, whose subscribers may cancel it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Views.UI.MainForm;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.UIBuilders;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars;

namespace Allabex.Core.WinViews.Forms
{
    /// <summary>
    /// The main window of the shell: the main menu (a toolbars manager), the navigator tree at the
    /// left, the windows of the application as tabs (tabbed MDI) and a status bar telling the
    /// background operation running. It serves the main menu and navigator views
    /// (<see cref="IMainMenuViewUI"/>, <see cref="INavigatorViewUI"/>) to the start-up plug-in.
    /// </summary>
    public class MDIParentForm : Form, IMainForm, IMainMenuViewUI
    {
        protected readonly UltraToolbarsManager ultraToolbarsManager;
        protected readonly UltraTabbedMdiManager ultraTabbedMdiManager;
        protected readonly NavigatorTree navigator;
        protected readonly StatusStrip statusBar;
        private readonly ToolStripStatusLabel m_status;
        private readonly Panel m_navigatorPanel;

        public MDIParentForm()
        {
            Text = "";
            IsMdiContainer = true;
            Size = new Size(1024, 720);
            StartPosition = FormStartPosition.CenterScreen;

            ultraTabbedMdiManager = new UltraTabbedMdiManager();
            ultraTabbedMdiManager.InitializeTab += ultraTabbedMdiManager_InitializeTab;
            ultraTabbedMdiManager.MdiParent = this;

            navigator = new NavigatorTree();
            m_navigatorPanel = new Panel { Dock = DockStyle.Left, Width = 280 };
            m_navigatorPanel.Controls.Add(navigator);
            Controls.Add(m_navigatorPanel);
            Controls.Add(new Splitter { Dock = DockStyle.Left, Width = 4 });

            ultraToolbarsManager = new UltraToolbarsManager();
            ultraToolbarsManager.DockWithinContainer = this;

            m_status = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            statusBar = new StatusStrip();
            statusBar.Items.Add(m_status);
            Controls.Add(statusBar);

            MTManager.OperationStarted += OnOperationChanged;
            MTManager.OperationFinished += OnOperationChanged;

            // Registered during construction, so both views can be resolved as soon as this form
            // exists.
            ViewProvider.RegisterView<IMainMenuViewUI>(this);
            ViewProvider.RegisterView<INavigatorViewUI>(navigator);
        }

        public event EventHandler<ClosingEventArgs> MainFormClosing;

        public event EventHandler MainFormClosed;

        public event EventHandler MainFormShown;

        /// <summary>
        /// The toolbars manager of the main menu.
        /// </summary>
        public object ToolbarsManager
        {
            get { return ultraToolbarsManager; }
        }

        /// <summary>
        /// The navigator tree.
        /// </summary>
        public NavigatorTree Navigator
        {
            get { return navigator; }
        }

        /// <summary>
        /// Builds the main menu; a click on an item runs its plug-in with the arguments
        /// <paramref name="valueGetter"/> gives.
        /// </summary>
        public void DrawMenu(ITreeStruct<ILeaf> menu, ArgumentValueGetter valueGetter)
        {
            UltraToolbarsBuilder.BuildMainMenu(ultraToolbarsManager, menu, valueGetter);
        }

        public virtual void OnBeforeStartUp()
        {
        }

        public virtual void OnAfterStartUp()
        {
        }

        /// <summary>
        /// A window of the application got its tab: every tab can be closed.
        /// </summary>
        protected virtual void ultraTabbedMdiManager_InitializeTab(object sender, MdiTabEventArgs e)
        {
            // Each tab shows its close button only while it is selected.
            e.Tab.Settings.CloseButtonVisibility = TabCloseButtonVisibility.WhenSelected;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad, so subclass start-up code comes before any Load event
            // handlers.
            OnBeforeStartUp();
            base.OnLoad(e);
            // A title already set by then, by a subclass or a Load handler, is kept. Otherwise the
            // configured application name is used, falling back to the product name when that is
            // empty.
            if (string.IsNullOrEmpty(Text))
            {
                var name = SystemSettings.Instance.UserApplicationName;
                Text = string.IsNullOrEmpty(name) ? Application.ProductName : name;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var handler = MainFormShown;
            if (handler != null)
                handler(this, e);
            OnAfterStartUp();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            var handler = MainFormClosing;
            if (handler == null)
                return;
            // The second argument is false only when Windows is shutting down.
            var args = new ClosingEventArgs(e.Cancel, e.CloseReason != CloseReason.WindowsShutDown);
            handler(this, args);
            // Copied back so any subscriber can cancel the close; with no subscribers the request
            // is left as it was.
            e.Cancel = args.Cancel;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Detached first, so no later operation event touches this closed form.
            MTManager.OperationStarted -= OnOperationChanged;
            MTManager.OperationFinished -= OnOperationChanged;
            base.OnFormClosed(e);
            var handler = MainFormClosed;
            if (handler != null)
                handler(this, e);
        }

        private void OnOperationChanged(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, so events arriving before the handle exists or
            // after disposal are ignored.
            if (IsDisposed || !IsHandleCreated)
                return;
            // The sender has to implement IBackgroundHandler; any other sender makes this cast
            // throw.
            var handler = (IBackgroundHandler)sender;
            MethodInvoker update = () => m_status.Text = handler.IsBusy ? handler.Message : string.Empty;
            // Operation events may be raised off the UI thread, so the label update is posted to
            // it when needed. The label shows the handler's message while it is busy and is
            // cleared otherwise.
            if (InvokeRequired)
                BeginInvoke(update);
            else
                update();
        }
    }
}
