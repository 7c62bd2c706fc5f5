/*
 * Hosts a small, borderless, always-on-top assistant window that follows the main window's
 * minimize and restore state and shows system messages to the user. A 10-second timer calls a
 * caller-supplied callback, and callers push message text in through SetSystemMessage. The text is
 * stored in m_protocol and shown either in an already open FormAssistantMessage or, failing that,
 * through a desktop alert. Double-clicking the window or clicking the alert link opens that
 * message form. Configure should be called soon after construction, because the timer starts in
 * the constructor and does nothing until a timer callback is set.
 */
using System;
using System.Timers;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.MonoControls;
using Allabex.Core.Views.UI;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.ResourceProvider;

namespace Allabex.Core.MonoViews.Forms
{
    public partial class FormAssistant : MonoForm, IAssistantViewUI
    {
        /// <summary>
        /// Latest message text, passed to the message form through SetHTML; it stays empty until
        /// SetSystemMessage is called.
        /// </summary>
        private string m_protocol = "";

        /// <summary>
        /// Recorded on each activation of the main form, and used to give the main form back that
        /// state when the alert link is clicked while it is minimized.
        /// </summary>
        private MonoFormWindowState m_mainFormLastState;

        /// <summary>
        /// Holds the negated click position inside the control that raised MouseDown.
        /// </summary>
        private Point m_mouseOffset;

        private bool m_isMouseDown;

        /// <summary>
        /// Created on demand and created again once it has been disposed, so at most one message
        /// window is in use at a time.
        /// </summary>
        private FormAssistantMessage m_formAssistantMessage;

        private AssistantViewEH_OnTimer m_onTimerCallBack;

        private AssistantViewEH_OnRefreshSystemMessages m_onRefreshSystemMessagesCallBack;

        private AssistantViewEH_OnSaveSettings m_onSaveSettings;

        private AssistantViewEH_OnLoadSettings m_onLoadSettings;

        private AssistantViewEH_OnDisableAssistant m_onDisableAssistant;

        public AssistantViewEH_OnTimer OnTimerCallBack { get => m_onTimerCallBack; set => m_onTimerCallBack = value; }

        public AssistantViewEH_OnRefreshSystemMessages OnRefreshSystemMessagesCallBack { get => m_onRefreshSystemMessagesCallBack; set => m_onRefreshSystemMessagesCallBack = value; }

        public AssistantViewEH_OnSaveSettings OnSaveSettings { get => m_onSaveSettings; set => m_onSaveSettings = value; }

        public AssistantViewEH_OnLoadSettings OnLoadSettings { get => m_onLoadSettings; set => m_onLoadSettings = value; }

        public AssistantViewEH_OnDisableAssistant OnDisableAssistant { get => m_onDisableAssistant; set => m_onDisableAssistant = value; }

        void IAssistantViewUI.Hide()
        {
            Hide();
        }

        public FormAssistant()
        {
            InitializeComponent();
            // 10000 ms gives one Elapsed event every 10 seconds, and enabling the timer here
            // starts it before Configure runs.
            AssistantTimer.Interval = 10000;
            AssistantTimer.Enabled = true;
            Visible = false;
            // Relies on CommonUI.MainForm already existing when this form is constructed.
            CommonUI.MainForm.Activated += new EventHandler(MDIMainForm_Activated);
            CommonUI.MainForm.Deactivate += new EventHandler(MDIMainForm_Deactivate);
        }

        /// <summary>
        /// Sets only the two callbacks, and leaves the load, save and disable callbacks as they
        /// were.
        /// </summary>
        public void Configure(AssistantViewEH_OnTimer onTimer, AssistantViewEH_OnRefreshSystemMessages onRefreshSystemMessages)
        {
            OnTimerCallBack = onTimer;
            OnRefreshSystemMessagesCallBack = onRefreshSystemMessages;
        }

        public void Configure(AssistantViewEH_OnTimer onTimer, AssistantViewEH_OnRefreshSystemMessages onRefreshSystemMessages,
            AssistantViewEH_OnLoadSettings onLoadSettings, AssistantViewEH_OnSaveSettings onSaveSettings, AssistantViewEH_OnDisableAssistant onDisableAssistant)
        {
            OnTimerCallBack = onTimer;
            OnRefreshSystemMessagesCallBack = onRefreshSystemMessages;
            OnLoadSettings = onLoadSettings;
            OnSaveSettings = onSaveSettings;
            OnDisableAssistant = onDisableAssistant;
        }


        private void MDIMainForm_Deactivate(object sender, EventArgs e)
        {
            // Only a minimize is copied; deactivation for any other reason leaves this window as
            // it is.
            if (CommonUI.MainForm.WindowState == MonoFormWindowState.Minimized)
            {
                WindowState = MonoFormWindowState.Minimized;
            }
        }

        private void MDIMainForm_Activated(object sender, EventArgs e)
        {
            // Each activation of the main form un-minimizes the assistant and records the main
            // form's current state.
            WindowState = MonoFormWindowState.Normal;
            m_mainFormLastState = CommonUI.MainForm.WindowState;
        }

        public void Draw()
        {
            Visible = false;
            // The main form is brought back from minimized first, so the assistant is not shown
            // while its owner stays minimized.
            if (CommonUI.MainForm.WindowState == MonoFormWindowState.Minimized)
            {
                CommonUI.MainForm.WindowState = MonoFormWindowState.Normal;
            }
            Show();
            Update();
        }

        public void ShowHelp()
        {
            if (m_formAssistantMessage == null || m_formAssistantMessage.IsDisposed)
            {
                m_formAssistantMessage = new FormAssistantMessage();
                // The refresh callback is handed over only when the form is created, so a later
                // change to OnRefreshSystemMessagesCallBack does not reach a form that already
                // exists.
                m_formAssistantMessage.Configure(this.OnRefreshSystemMessagesCallBack);
            }
            m_formAssistantMessage.SetHTML(this.m_protocol);
            m_formAssistantMessage.MdiParent = CommonUI.MainForm;
            m_formAssistantMessage.Show();

        }

        /// <summary>
        /// A message form that is still open is refreshed in place; otherwise a non-empty message
        /// shows this window and a desktop alert, and an empty one is only stored.
        /// </summary>
        public void SetSystemMessage(string message)
        {
            this.m_protocol = message;
            Update();

            bool isFormShown = false;
            if (m_formAssistantMessage != null)
            {
                if (!m_formAssistantMessage.IsDisposed)
                {
                    ShowHelp();
                    isFormShown = true;
                }
            }
            if (!isFormShown && !string.IsNullOrEmpty(this.m_protocol))
            {
                // While the main form is minimized the alert still appears, but this window stays
                // hidden.
                if (CommonUI.MainForm.WindowState != MonoFormWindowState.Minimized)
                {
                    Visible = true;
                }
                AssistantDesktopAlert.Show(ResourceProvider.ResourceProvider.LoadString("strAssistant"), ResourceProvider.ResourceProvider.LoadString("strViewAssistantMessage"),
                    ResourceProvider.ResourceProvider.LoadImage("warning32.png"));
            }
        }

        private void FormAssistant_MouseDown(object sender, MonoMouseEventArgs e)
        {
            if (e.Button == MonoMouseButtons.Left)
            {
                // For a click at (10, 20) inside the control, the stored offset becomes (-10,
                // -20).
                int xDelta = -e.X;
                int yDelta = -e.Y;
                m_mouseOffset = new Point(xDelta, yDelta);
                m_isMouseDown = true;
            }
        }

        private void FormAssistant_MouseMove(object sender, MonoMouseEventArgs e)
        {
            if (m_isMouseDown)
            {
            }
        }

        private void FormAssistant_MouseUp(object sender, MonoMouseEventArgs e)
        {
            if (e.Button == MonoMouseButtons.Left)
            {
                // Only a left-button release clears the flag, matching the left-only check in
                // MouseDown.
                m_isMouseDown = false;
            }
        }

        private void FormAssistant_DoubleClick(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void AssistantToolbarsManager_ToolClick(object sender, EventArgs e)
        {
        }

        private void AssistantDesktopAlert_AlertButtonClicked(object sender, EventArgs e)
        {
            if (CommonUI.MainForm.WindowState == MonoFormWindowState.Minimized)
            {
                CommonUI.MainForm.WindowState = m_mainFormLastState;
            }
            ShowHelp();
        }

        private void AssistantDesktopAlert_DesktopAlertLinkClicked(object sender, EventArgs e)
        {
            // Restores the main form to the state recorded at its last activation before showing
            // the message form inside it.
            if (CommonUI.MainForm.WindowState == MonoFormWindowState.Minimized)
            {
                CommonUI.MainForm.WindowState = m_mainFormLastState;
            }
            ShowHelp();
        }

        /// <summary>
        /// A System.Timers.Timer with no SynchronizingObject set raises this on a thread-pool
        /// thread, and the callback runs on that thread.
        /// </summary>
        private void AssistantTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (OnTimerCallBack == null) return;
            OnTimerCallBack();
        }
    }
}
