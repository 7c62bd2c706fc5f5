/*
 * Base desktop widget frame with a header label and property, refresh and close buttons; it
 * reports user and timer actions to its owner only through events. The constructor runs designer
 * setup, then Initialize, then the virtual InitializeControl. Initialize sizes the frame from the
 * node, styles the header and starts a periodic timer from the node's period. Refresh and Close
 * raise RefreshItem and CloseItem without a null check, so the owner must subscribe to both before
 * either can run.
 */
using System;
using System.IO;
using System.Timers;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    [Serializable]
    public partial class KSWidgetHtml : KSDesktopItemBase
    {
        public event EventHandler CloseItem;
        public event EventHandler RefreshItem;
        public event EventHandler CollapseGroup;

        /// <summary>
        /// This is a System.Timers.Timer, so Elapsed, and the RefreshItem raised from it, fires on
        /// a thread-pool thread rather than the UI thread.
        /// </summary>
        private Timer m_timer;
        private int m_period;
        private string m_cssFile;

        public bool HideHeader
        {
            get { return ultraLabel1.Visible; }
            set { ultraLabel1.Visible = value; }
        }

        /// <summary>
        /// The value is in seconds; anything below 1 stops the timer, and 30 sets a 30000 ms
        /// interval. m_timer must already exist before this is set.
        /// </summary>
        public int Period
        {
            get { return m_period; }
            set
            {
                m_period = value;
                if (m_period < 1)
                {
                    m_timer.Stop();
                }
                else
                {
                    // Stopping before changing the interval makes the new period count from now.
                    m_timer.Stop();
                    m_timer.Interval = m_period * 1000;
                    m_timer.Start();
                }
            }
        }

        public KSWidgetHtml(DesktopNode node)
        {
            InitializeComponent();
            Initialize(node);
            InitializeControl();
            Loading();
        }

        /// <summary>
        /// Derived widgets may override this to attach their own close handler instead of this one.
        /// </summary>
        protected virtual void InitializeControl()
        {
            btnClose.MouseClick += btnClose_MouseClick;
        }

        public override void Initialize(DesktopNode node)
        {
            base.Initialize(node);
            // The CSS path is built under the desktop folder; ExportCss itself only makes sure the
            // images subfolder exists.
            m_cssFile = Path.Combine(DesktopSettings.DesktopPath, "widget.css");
            ExportCss();
            ksPanel3.Size = new System.Drawing.Size(node.Width, node.Height);
            SetLocationPanel(ksPanel3, 5);
            this.AllowDrop = true;
            ultraLabel1.Text = node.Name;
            ultraLabel1.Appearance.BackColor = System.Drawing.Color.White;
            ultraLabel1.Appearance.BackColor2 = System.Drawing.Color.LightGray;
            ultraLabel1.Appearance.BackGradientStyle = MonoGradientStyle.Vertical;
            ultraLabel1.Font = new System.Drawing.Font(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font.FontFamily, 10);
            using (System.Drawing.Graphics g = ultraLabel1.CreateGraphics())
            {
                System.Drawing.SizeF s = g.MeasureString(ultraLabel1.Text, ultraLabel1.Font);
                // The label is sized to the measured caption width plus 20 px of padding.
                ultraLabel1.Width = (int)s.Width + 20;
            }
            
            // Removing each handler before adding it keeps only one subscription if Initialize
            // runs again on the same instance.
            ultraLabel1.MouseDown -= ItemMouseDown;
            ultraLabel1.MouseDown += ItemMouseDown;
            ultraLabel1.MouseClick -= ItemMouseClick;
            ultraLabel1.MouseClick += ItemMouseClick;
            ultraLabel1.MouseMove -= ItemMouseMove;
            ultraLabel1.MouseMove += ItemMouseMove;

            Default();
            // The timer is reused across repeated Initialize calls, and it must exist before the
            // Period setter below touches it.
            if (m_timer == null) m_timer = new Timer();
            m_timer.Elapsed -= m_timer_Tick;
            m_timer.Elapsed += m_timer_Tick;
            Period = node.WidgetPeriod;
        }

        private void m_browser_RunTask(object sender, EventArgs e)
        {
            if (CollapseGroup != null)
                CollapseGroup(this, new EventArgs());
        }

        public override void SelectOneItem(bool select)
        {
            base.SelectOneItem(select);
            // The three buttons are shown only while the item is selected, and deselecting resets
            // the item through Default.
            if (select)
            {
                btnProperty.Visible = true;
                btnClose.Visible = true;
                btnRefresh.Visible = true;
            }
            else Default();
        }

        public override void Default()
        {
            base.Default();
            VisibleButtons(false);
        }

        public override void RefreshContent()
        {
        }

        private void btnProperty_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current values. Apply can push changes while it is still
            // open, and OK pushes them again only when Param is set.
            DesktopPropertyView view = new DesktopPropertyView(Period, HideHeader);
            view.Apply += view_Apply;
            if (view.ShowDialog() == MonoDialogResult.OK)
            {
                if (view.Param != null)
                {
                    SetProperty(view);
                }
            }
            // Detaching after the dialog closes keeps the view from holding a reference back to
            // this widget.
            view.Apply -= view_Apply;
        }

        void view_Apply(object sender, EventArgs e)
        {
            SetProperty((DesktopPropertyView)sender);
        }

        private void SetProperty(DesktopPropertyView view)
        {
            int period = (int)view.Param[0];
            // Period is assigned only when it changes, so the timer is not restarted for nothing.
            if (period != Period)
            {
                Period = period;
            }
            // Param is read by position: index 0 is the period in seconds as an int, and index 1
            // is the header flag as a bool.
            HideHeader = (bool)view.Param[1];
        }

        private void KSVidgetHtml_Load(object sender, EventArgs e)
        {
            InitLoad();
        }

        protected virtual void InitLoad()
        {
            Refresh(this);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            Refresh(this);
        }

        protected void Refresh(object sender)
        {
            RefreshItem(this, null);
        }

        private void btnClose_MouseClick(object sender, MonoMouseEventArgs e)
        {
            Close(this);
        }

        protected void Close(object sender)
        {
            CloseItem(this, null);
        }

        /// <summary>
        /// Stops the timer and detaches the tick handler, so no further refreshes are raised after
        /// the widget is removed.
        /// </summary>
        public override void Unsubscribe()
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer.Elapsed -= m_timer_Tick;
            }
        }

        #region ----- Таймер -----

        

        void m_timer_Tick(object sender, EventArgs e)
        {
            RefreshItem(this, null);
        }

        #endregion

        private void Loading()
        {

        }

        private void ExportCss()
        {
            string path = Path.Combine(DesktopSettings.DesktopPath, "images");
            if(!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        private void VisibleButtons(bool visible)
        {
            btnProperty.Visible = visible;
            btnClose.Visible = visible;
            btnRefresh.Visible = visible;
            
        }
    }
}
