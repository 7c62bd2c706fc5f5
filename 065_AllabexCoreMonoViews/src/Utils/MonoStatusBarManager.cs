/*
 * Lays out and updates the application's status bar through a wrapped IMonoStatusBar, identifying
 * every panel by a string key. Initialize builds the fixed panels: a data-source-type panel at
 * index 0, the "Data" text panel at index 1, then the "Progress" panel. The status text and
 * progress members look up their panel only when they run, so they depend on Initialize having
 * been called first. Their setters and the progress show/hide methods post their work to the
 * main-thread synchronization context and return at once. User panels are added ahead of the
 * progress and offline panels, and UpdateOfflinePanel shows or hides the offline picture according
 * to the configuration.
 */
using System;
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Controls;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Класс для предоставления доступа к статусной панели приложения.
    /// </summary>
    public class MonoStatusBarManager : IStatusBarManager
    {
        #region Properties

        /// <summary>
        /// Keys used to find panels. Initialize creates the "Data" and "Progress" panels, and
        /// UpdateOfflinePanel creates "Offline", so a lookup made before those calls returns null.
        /// </summary>
        const string PANEL_DATA_KEY = "Data";
        const string PANEL_PROGRESS_KEY = "Progress";
        const string PANEL_OFFLINE_KEY = "Offline";

        IMonoStatusBar vo;
        public IMonoStatusBar StatusBar
        {
            get { return vo; }
            internal set { vo = value; }
        }

        #endregion

        #region Constructors

        public MonoStatusBarManager(IMonoStatusBar statusBar)
        {
            StatusBar = statusBar;
            // The wrapped bar is dereferenced here, so a null statusBar fails when the manager is
            // constructed.
            StatusBar.StatusBar.ShowToolTips = true;
        }

        #endregion

        #region Properties

        public string StatusText
        {
            // Unlike the setter, which posts its work, this reads the panel directly on the
            // calling thread. It returns null until BuildDataPanel has created the "Data" panel.
            get { return StatusBar.GetStatusPanel(PANEL_DATA_KEY) == null ? null : StatusBar.GetStatusPanel(PANEL_DATA_KEY).Text; }
            set { SetStatusText(value); }
        }

        const string MSG_PROGRESS_NOT_FOUND = "Не найдена панель [Progress] в строке статуса";
        public int ProgressPanelValue
        {
            get
            {
                MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY);
                if (sp == null) throw new ApplicationException(MSG_PROGRESS_NOT_FOUND);

                return -1;
            }
            set
            {
                SetProgressPanelValue(value);
            }
        }

        #endregion

        #region Methods

        public void SetStatusText(string text)
        {
            
            // Posting lets any thread call this method. It returns before the text is applied, and
            // if there is no "Data" panel the update is skipped without an error.
            MainThreadSynchronizationContext.Post(state =>
            {
                MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_DATA_KEY);
                if (sp != null) sp.Text = (string)state;
            }, text);
        }

        public void SetProgressPanelValue(int value)
        {
            MainThreadSynchronizationContext.Post(state =>
            {
                MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY);
                // The exception is raised on the main thread when the posted delegate runs, not in
                // the thread that called this method.
                if (sp == null) throw new ApplicationException(MSG_PROGRESS_NOT_FOUND);
            }, value);
        }

        public void SetProgressPanelText(string text)
        {
            MainThreadSynchronizationContext.Post(state =>
            {
                MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY);
                if (sp == null) throw new ApplicationException(MSG_PROGRESS_NOT_FOUND);
            }, text);
        }

        /// <summary>
        /// The parameterless overload passes an empty label. The overload that takes only a
        /// callback passes a null label.
        /// </summary>
        public void ShowProgressPanel()
        {
            ShowProgressPanel(string.Empty, null);
        }

        public void ShowProgressPanel(string label)
        {
            ShowProgressPanel(label, null);
        }

        public void ShowProgressPanel(ProgressPanelCanceled progressPanelCanceled)
        {
            ShowProgressPanel(null, progressPanelCanceled);
        }

        public void ShowProgressPanel(string label, ProgressPanelCanceled progressPanelCanceled)
        {
            // Post carries a single state value, so the label and the cancel callback are sent
            // together in one ShowProgressState.
            MainThreadSynchronizationContext.Post(state =>
            {
                MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY);
                if (sp == null) throw new ApplicationException(MSG_PROGRESS_NOT_FOUND);
            }, new ShowProgressState(label, progressPanelCanceled));
        }

        public void HideProgressPanel()
        {
            MainThreadSynchronizationContext.Post(state =>
            {
                MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY);
                if (sp == null) throw new ApplicationException(MSG_PROGRESS_NOT_FOUND);
                // The hosted control is kept in a local so that it can still be hidden after it
                // has been detached from the panel.
                if (sp.Control != null)
                {
                	MonoControl o = sp.Control;
                	sp.Control = null;
                	o.Visible = false;
                }
            }, null);
        }

        /// <summary>
        /// The order matters: BuildDataPanel claims indexes 0 and 1 before BuildProgressPanel adds
        /// the progress panel.
        /// </summary>
        public void Initialize()
        {
            BuildDataPanel();
            BuildProgressPanel();
        }

        /// <summary>
        /// Immutable holder for the arguments of ShowProgressState, so that they reach the
        /// main-thread delegate as one object.
        /// </summary>
        class ShowProgressState
        {
            public string Label { get; private set; }
            public ProgressPanelCanceled ProgressPanelCanceled { get; private set; }

            public ShowProgressState(string label, ProgressPanelCanceled progressPanelCanceled)
            {
                Label = label;
                ProgressPanelCanceled = progressPanelCanceled;
            }
        }

        protected void BuildDataPanel()
        {
            int index = 0;

            // A repeat call reuses the existing panel. Its text is the description of the
            // configured data source type, read again on each call.
            MonoStatusPanel DataSourceType = StatusBar.GetStatusPanel("DataSourceType") ??
                StatusBar.AddStatusPanel("DataSourceType", MonoPanelStyle.StaticText);

            DataSourceType.Text = CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType.GetEnumDescription();
            DataSourceType.SizingMode = MonoPanelSizingMode.AutoSize;
            StatusBar.InsertStatusPanel(index, DataSourceType);

            index = 1;

            MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_DATA_KEY);

            // If the "Data" panel already exists, the method returns here, so a second Initialize
            // does not add a duplicate.
            if (sp != null)
                return;

            sp = StatusBar.AddStatusPanel(PANEL_DATA_KEY, MonoPanelStyle.StaticText);
            sp.SizingMode = MonoPanelSizingMode.AutoFill;
            StatusBar.InsertStatusPanel(index, sp);
        }

        protected void BuildProgressPanel()
        {
            MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY) ??
                StatusBar.AddStatusPanel(PANEL_PROGRESS_KEY, MonoPanelStyle.Label);
            sp.SizingMode = MonoPanelSizingMode.AutoSize;
            // The fixed width of 220 is set on every call, including when an existing panel is
            // reused.
            sp.Width = 220;
        }

        public MonoStatusPanel AddUserStatusPanel(string key, MonoPanelStyle style)
        {
            // The progress and offline panels are taken out before the new panel is added. They
            // are then reinserted at index Panels.Count, so they sit after the user panel.
            MonoStatusPanel sp = StatusBar.GetStatusPanel(PANEL_PROGRESS_KEY);
            if (sp != null) StatusBar.RemoveStatusPanel(sp);

            MonoStatusPanel opanel = StatusBar.GetStatusPanel("Offline");
            if (opanel != null) StatusBar.RemoveStatusPanel(opanel);

            MonoStatusPanel rvo = StatusBar.AddStatusPanel(key, style);
            if (sp != null)
                StatusBar.InsertStatusPanel(StatusBar.StatusBar.Panels.Count, sp);
            if (opanel != null)
            {
                StatusBar.InsertStatusPanel(StatusBar.StatusBar.Panels.Count, opanel);

                // The reinserted offline panel is refreshed so that its picture matches the
                // current offline setting.
                UpdateOfflinePanel();
            }

            return rvo;
        }

        public bool RemoveUserStatusPanel(string key)
        {
            MonoStatusPanel sp = StatusBar.GetStatusPanel(key);
            // Returns false when no panel has this key, and true once the panel has been removed.
            if (sp == null) return false;

            StatusBar.RemoveStatusPanel(sp);
            return true;
        }

        public void UpdateOfflinePanel()
        {
            // The offline panel is created on first use, and its width is reset to 50 on every
            // call.
            MonoStatusPanel statusPanel = StatusBar.GetStatusPanel(PANEL_OFFLINE_KEY) ??
                    StatusBar.AddStatusPanel(PANEL_OFFLINE_KEY, MonoPanelStyle.Label);

            statusPanel.Width = 50;

            #region Пришлось сделать загрузку оффлайн панели статуса при вызове данного метода

            // IsOffline is read on each call. The picture box is created once, kept as the panel's
            // control and reused, and its left padding of 10 keeps the panel's existing height.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
            {
                MonoPictureBox pictureBox = statusPanel.Control as MonoPictureBox;
                if (pictureBox == null)
                {
                    pictureBox = new Allabex.Core.MonoControls.MonoPictureBox
                    {
                        Image = ResourceProvider.ResourceProvider.LoadImage("offline"),
                        AutoSize = true,
                        BackColor = Color.Transparent
                    };

                    // The box is sized to the loaded "offline" image.
                    pictureBox.Size = pictureBox.Image.Size;
                    statusPanel.Control = pictureBox;
                    statusPanel.Padding = new Size(10, statusPanel.Padding.Height);
                }

                pictureBox.Visible = true;
            }

            else
            {
                // When not offline, any hosted control is detached and hidden in the same way as
                // in HideProgressPanel.
                if (statusPanel.Control != null)
                {
                	MonoControl o = statusPanel.Control;
                	statusPanel.Control = null;
                	o.Visible = false;
                }
            }

            #endregion
        }

        #endregion
    }
}
