/*
 * Builds and runs the application's main MDI window. InitializeComponents creates a bottom-docked
 * status bar, four toolbar dock areas (one per edge) that all share one ToolbarsManager, and a
 * dock manager hosted by the form. The constructor then maximizes the window and hands the form to
 * a MonoStatusBarManager, which reaches the status bar through the panel methods at the end of the
 * class. Startup goes in two steps: OnBeforeStartUp initializes that manager and, if the system
 * settings allow it, docks the explorer bar on the left through DrawPane; OnShown then raises
 * MainFormShown with layout suspended. Closing and closed notifications are passed on to
 * subscribers, and a closing handler can cancel the close.
 */
using System;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Controls;
using Allabex.Core.Views.UI.MainForm;
using Allabex.Core.Utils;
using Allabex.Core.MonoViews.ExplorerBar;
using Allabex.Core.Configuration;

namespace Allabex.Core.MonoViews.Forms
{
    public class MainForm : MonoForm, IMonoStatusBar, IMainForm, IProfileControl
    {
        #region Поля
        /// <summary>
        /// Created in InitializeComponents with this form as its host; DrawPane adds each new dock
        /// area to it.
        /// </summary>
        private KSDockManager ultraDockManager;
        private MonoStatusBarManager statusBarManager;

        /// <summary>
        /// Backing delegates for the events that use explicit accessors, so raising code must check
        /// them for null first, as OnShown, OnFormClosing and OnFormClosed do.
        /// </summary>
        private EventHandler<ClosingEventArgs> mainFormClosing;
        private EventHandler mainFormClosed;
        private EventHandler mainFormShown;
        private MonoStatusBar ultraStatusBar;
        private ToolbarsManager ultraToolbarsManager;
        /// <summary>
        /// One dock area per edge, each bound to ultraToolbarsManager, so toolbars can dock to any
        /// of the four sides.
        /// </summary>
        private ToolbarsDockArea _MDIParentForm_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _MDIParentForm_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _MDIParentForm_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _MDIParentForm_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Created on first read of MdiClientManager rather than in the constructor.
        /// </summary>
        private KSMdiClientManger monoMdiClientManager;
        private EventHandler addTab;
        private EventHandler closedAllTabs;
        #endregion

        #region Свойства
        public ToolbarsManager ToolbarsManager
        {
            get { return ultraToolbarsManager; }
        }

        public KSDockManager DockManager
        {
            get { return ultraDockManager; }
        }

        public KSMdiClientManger MdiClientManager
        {
            get
            {
                // Created on first access with this form as its owner; later reads return the same
                // instance.
                return monoMdiClientManager
                       ?? (monoMdiClientManager = new KSMdiClientManger(this));
            }
        }

        public MonoStatusBarManager StatusBarManager
        {
            get
            {
                return statusBarManager;
            }

            // Set only by the constructor, after InitializeComponents has created the status bar
            // that the manager works on.
            private set
            {
                statusBarManager = value;
            }
        }
        #endregion

        #region События
        public event EventHandler<ClosingEventArgs> MainFormClosing
        {
            // Adding and removing handlers just combines or removes them on the backing delegate;
            // removing a handler that was never added changes nothing.
            add { mainFormClosing = (EventHandler<ClosingEventArgs>)Delegate.Combine(mainFormClosing, value); }
            remove { mainFormClosing = (EventHandler<ClosingEventArgs>)Delegate.Remove(mainFormClosing, value); }
        }

        public event EventHandler MainFormClosed
        {
            add { mainFormClosed = (EventHandler)Delegate.Combine(mainFormClosed, value); }
            remove { mainFormClosed = (EventHandler)Delegate.Remove(mainFormClosed, value); }
        }

        public event EventHandler MainFormShown
        {
            add { mainFormShown = (EventHandler)Delegate.Combine(mainFormShown, value); }
            remove { mainFormShown = (EventHandler)Delegate.Remove(mainFormShown, value); }
        }
        #endregion
        #region IProfileControl

        public bool ProfileEnabled
        {
            // Always reports true; the setter ignores any value it is given.
            get { return true; }
            set { }
        }

        public event EventHandler AddTab
        {
            add
            {
                addTab = (EventHandler)Delegate.Combine(addTab, value);
            }
            remove
            {
                addTab = (EventHandler)Delegate.Remove(addTab, value);
            }
        }

        public event EventHandler ClosedAllTabs
        {
            add
            {
                closedAllTabs = (EventHandler)Delegate.Combine(closedAllTabs, value);
            }
            remove
            {
                closedAllTabs = (EventHandler)Delegate.Remove(closedAllTabs, value);
            }
        }
        #endregion
        #region Конструктор

        public MainForm()
        {
            // Must run first: the status bar, the toolbar areas and the dock manager all have to
            // exist before the status bar manager gets this form.
            InitializeComponents();

            WindowState = MonoFormWindowState.Maximized;
            //инициализация статус бара
            StatusBarManager = new MonoStatusBarManager(this);
        }
        #endregion

        #region ILayoutHost

        public MonoStatusBar StatusBar
        {
            get { return ultraStatusBar; }
        }
        #endregion
        #region Override методы

        private void InitDockManager()
        {
        }

        private void InitToolbarsManager()
        { }

        private void InitTabbedMdiManager()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            // An exception from the dock or tabbed MDI setup is logged and swallowed, so the form
            // still loads and base.OnLoad still raises Load.
            try
            {
                InitDockManager();
                InitTabbedMdiManager();

            }
            catch (Exception ex)
            {
                ErrorHelper.LogError("Ошибка при инициализации главной формы", ex);
            }

            // Handles pending messages before base.OnLoad raises Load to its subscribers.
            Allabex.Core.MonoControls.Application.DoEvents();
            base.OnLoad(e);
        }
        protected override void OnShown(EventArgs e)
        {
            // The base call comes first, so ordinary Shown subscribers run before the toolbars are
            // set up and before MainFormShown handlers.
            base.OnShown(e);

            InitToolbarsManager();
            if (mainFormShown != null)
            {
                try
                {
                    // Layout is suspended while the handlers run. The finally block resumes it
                    // with an immediate layout pass and repaints, even if a handler throws.
                    SuspendLayout();
                    mainFormShown(this, e);
                }
                finally
                {
                    ResumeLayout(true);
                    Update();
                }
            }
        }

        protected override void OnFormClosing(MonoFormClosingEventArgs e)
        {
            // The base class raises FormClosing to ordinary subscribers first. After that, its
            // Cancel value is used to seed the arguments for MainFormClosing.
            base.OnFormClosing(e);

            if (mainFormClosing != null)
            {
                // The second argument is false only when the close reason is WindowsShutDown. A
                // user closing the window gives true; a system shutdown gives false.
                var closingEventArgs =
                    new ClosingEventArgs(e.Cancel, e.CloseReason != MonoCloseReason.WindowsShutDown);
                mainFormClosing(this, closingEventArgs);

                // The handlers' final Cancel value is copied back, so any MainFormClosing handler
                // can stop the close by setting Cancel to true.
                e.Cancel = closingEventArgs.Cancel;
            }
        }

        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (mainFormClosed != null)
            {
                // Subscribers get the same MonoFormClosedEventArgs instance that the form
                // received.
                mainFormClosed(this, e);
            }

        }

        #endregion

        #region Обработчики событий
        protected virtual void DrawExplorerBar(bool showCaption)
        {
            // Puts the shared MainExplorerBar into a pane keyed "MainExplorerBar" and docks it
            // through the virtual DrawPane, so a subclass can choose where it goes.
            var pane = new MonoDockableControlPane("MainExplorerBar", "Проводник", ExplorerBarManager.MainExplorerBar);
            // the dock area takes the bar's width (its groups, the navigator among them, are no wider)
            ExplorerBarManager.MainExplorerBar.Width = 260;
            DrawPane(pane);
        }

        protected virtual void DrawPane(MonoDockableControlPane pane)
        {
            // Left is the default dock side for panes docked without an explicit location.
            DrawPane(pane, DockedLocation.DockedLeft);
        }

        protected void DrawPane(MonoDockableControlPane pane, DockedLocation location)
        {
            // Each pane gets its own dock area. The area is keyed and tagged with the pane's key,
            // so it can later be found from that key.
            var group = new MonoDockAreaPane(location, pane.Key) { Tag = pane.Key };
            group.Panes.Add(pane);
            DockManager.DockAreas.Add(group);
        }

        #endregion

        #region IMonoApp
        public void OnBeforeStartUp()
        {
            // Depends on the constructor having assigned StatusBarManager; the offline panel is
            // refreshed right after the manager is initialized.
            StatusBarManager.Initialize();
            StatusBarManager.UpdateOfflinePanel();

            //проводник
            if (Core.Configuration.CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseExplorerBar)
                DrawExplorerBar(Core.Configuration.CustomSettings<SystemSettings, PlatformConfigSection>.Config.ExplorerBarShowCaption);
        }

        public void OnAfterStartUp()
        {
        }
        public void LoadProfile()
        {
            // Profile loading and saving are delegated to FormUtils, with this form passed in.
            FormUtils.LoadProfile(this);
        }

        public void SaveProfile()
        {
            FormUtils.SaveProfile(this);
        }

        public void ClearProfile()
        { }
        #endregion

        #region StatusBarManager
        public MonoStatusPanel AddStatusPanel(string key, MonoPanelStyle style)
        {
            // These four methods are the form's status bar interface; each one works on the panel
            // collection of the bar created in InitializeComponents.
            return StatusBar.Panels.Add(key, style);
        }
        public void InsertStatusPanel(int index, MonoStatusPanel panel)
        {
            StatusBar.Panels.Insert(index, panel);
        }

        public void RemoveStatusPanel(MonoStatusPanel panel)
        {
            StatusBar.Panels.Remove(panel);
        }

        public MonoStatusPanel GetStatusPanel(string key)
        {
            // Checks Exists first, so an unknown key returns null instead of being looked up
            // through the indexer.
            return StatusBar.Panels.Exists(key) ? StatusBar.Panels[key] : null;
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            // The components container holds the toolbars manager and the dock manager, since both
            // were created with it, so disposing the container disposes them too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private void InitializeComponents()
        {
            // The container is created first because the toolbars manager and the dock manager are
            // constructed with it.
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ultraStatusBar = new MonoControls.MonoGtkStatusBar.MonoStatusBar();
            this.ultraStatusBar.Name = "ultraStatusBar";
            this.ultraStatusBar.Size = new Size(752, 23);
            this.ultraStatusBar.Dock = MonoDockStyle.Bottom;
            //
            // MainForm
            //
            this.ultraToolbarsManager = new MonoControls.ToolBar.ToolbarsManager(this.components);
            //
            // _MDIParentForm_Toolbars_Dock_Area_Left
            //
            this._MDIParentForm_Toolbars_Dock_Area_Left = new MonoControls.ToolBar.ToolbarsDockArea();
            //
            // _MDIParentForm_Toolbars_Dock_Area_Right
            //
            this._MDIParentForm_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            //
            // _MDIParentForm_Toolbars_Dock_Area_Top
            //
            this._MDIParentForm_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            //
            // _MDIParentForm_Toolbars_Dock_Area_Bottom
            //
            this._MDIParentForm_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            // 
            // _MDIParentForm_Toolbars_Dock_Area_Right
            // 
            this._MDIParentForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._MDIParentForm_Toolbars_Dock_Area_Right.Name = "_MDIParentForm_Toolbars_Dock_Area_Right";
            this._MDIParentForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _MDIParentForm_Toolbars_Dock_Area_Left
            // 
            this._MDIParentForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._MDIParentForm_Toolbars_Dock_Area_Left.Name = "_MDIParentForm_Toolbars_Dock_Area_Left";
            this._MDIParentForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _MDIParentForm_Toolbars_Dock_Area_Top
            // 
            this._MDIParentForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._MDIParentForm_Toolbars_Dock_Area_Top.Name = "_MDIParentForm_Toolbars_Dock_Area_Top";
            this._MDIParentForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(752, 50);
            this._MDIParentForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _MDIParentForm_Toolbars_Dock_Area_Bottom
            // 
            this._MDIParentForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._MDIParentForm_Toolbars_Dock_Area_Bottom.Name = "_MDIParentForm_Toolbars_Dock_Area_Bottom";
            this._MDIParentForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            //
            // MainForm
            //
            this.Controls.Add(_MDIParentForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(_MDIParentForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(_MDIParentForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(_MDIParentForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(ultraStatusBar);

            // The window icon is read from the form's resources under the key "$this.Icon".
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            // The dock manager is hosted by this form and given a fixed settings key.
            ultraDockManager = new KSDockManager(this.components)
            {
                HostControl = this,
                SettingsKey = "MDIParentForm.ultraDockManager1",
                UseOsThemes = MonoDefaultableBoolean.True
            };
            // Set last, which turns the form into an MDI container for its child windows.
            this.IsMdiContainer = true;
        }

        #endregion

        #region IMainForm

        /// <summary>
        /// These explicit IMainForm members simply pass through to the form's own Visible,
        /// ShowInTaskbar and Close.
        /// </summary>
        bool IMainForm.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool IMainForm.ShowInTaskbar
        {
            get { return ShowInTaskbar; }
            set { ShowInTaskbar = value; }
        }

        void IMainForm.Close()
        {
            Close();
        }

        #endregion
    }
}
