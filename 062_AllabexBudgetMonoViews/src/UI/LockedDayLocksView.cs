/*
 * Shows a grid of the rows in a lock data set and holds the parameters of a pending save until the
 * save is continued or cancelled. Draw stores those parameters and fills the grid, while
 * RefreshView refills only the grid. Continue is enabled only when the first table of the lock set
 * has no rows, and with automatic processing checked InitGrid then stops the timer and raises
 * ContinueSave itself. While automatic processing is on and locks remain, a five-second timer
 * raises LockUpdate on the creating thread's context so a new state can arrive through
 * RefreshView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using System.Timers;

namespace Allabex.Budget.MonoViews.UI
{
    public class LockedDayLocksView : NestedFormView, ILockedDayLocksView
    {
        private System.ComponentModel.IContainer components = null;
        
        #region Fields
        private bool m_savePeriod;
        private object[][] m_changes;
        private DateTime m_date;
        private int m_month;
        private string m_account;
        private string m_mode;
        private List<string> m_uids;
        private bool m_enabled;
        private string m_objectCode;
        private int m_level;
        /// <summary>
        /// Captured in the constructor; it is null when the view is built on a thread with no
        /// synchronization context, and then timer ticks raise LockUpdate directly on the timer
        /// thread.
        /// </summary>
        private readonly System.Threading.SynchronizationContext m_uiContext;
        #endregion

        public LockedDayLocksView()
        {
            InitializeComponent();
            // Must run on the thread that builds the view, because AutoCheckTimerTick posts to
            // whatever context is current here.
            m_uiContext = System.Threading.SynchronizationContext.Current;
            Icon = ResourceProvider.LoadIconFromImage("lock_y");
            GridUtils.ConfigureLite(locksGrid);
        }

        public override void Draw(IViewState viewState)
        {
            if (!(viewState is LockedDayLocksViewState)) return;
            // These fields are sent back unchanged in ContinueSave; RefreshView never updates
            // them, so values from the latest Draw are used, or defaults if Draw never ran.
            m_savePeriod = ((LockedDayLocksViewState)viewState).SavePeriod;
            m_changes = ((LockedDayLocksViewState)viewState).Changes;
            m_date = ((LockedDayLocksViewState)viewState).Date;
            m_month = ((LockedDayLocksViewState)viewState).Month;
            m_account = ((LockedDayLocksViewState)viewState).Account;
            m_mode = ((LockedDayLocksViewState)viewState).Mode;
            m_uids = ((LockedDayLocksViewState)viewState).UIDs;
            m_enabled = ((LockedDayLocksViewState)viewState).Enabled;
            m_objectCode = ((LockedDayLocksViewState)viewState).ObjectCode;
            m_level = ((LockedDayLocksViewState)viewState).Level;
            // InitGrid runs before base.Draw and can already raise ContinueSave when the set is
            // empty and automatic processing is checked.
            InitGrid(((LockedDayLocksViewState)viewState).Locks);
            base.Draw(viewState);
        }

        public override void RefreshView(IViewState viewState)
        {
            if (!(viewState is LockedDayLocksViewState)) return;
            InitGrid(((LockedDayLocksViewState)viewState).Locks);
            base.RefreshView(viewState);
        }

        #region Interface methods

        public event ViewEventHandler<ILockedDayLocksView, EventArgs> LockUpdate;

        public event ViewEventHandler<ILockedDayLocksView, LockedDayLocksContinueSaveEventArgs> ContinueSave;

        public event ViewEventHandler<ILockedDayLocksView, EventArgs> CancelSave;
        #endregion

        #region Private methods

        /// <summary>
        /// Expects a data set whose first table exists and whose columns include SPID, LOGINAME,
        /// NAME, HOSTNAME and ACTION.
        /// </summary>
        private void InitGrid(DataSet locks)
        {
            locksGrid.DataSource = locks;

            foreach (MonoGridColumn column in locksGrid.Columns)
                column.CellActivation = MonoActivation.ActivateOnly;

            locksGrid.Columns["SPID"].Header.Caption = "SPID";
            locksGrid.Columns["LOGINAME"].Header.Caption = "Логин";
            locksGrid.Columns["NAME"].Header.Caption = "Примечание";
            locksGrid.Columns["HOSTNAME"].Header.Caption = "Имя хоста";
            locksGrid.Columns["ACTION"].Header.Caption = "Действие";

            // Example: a refresh returning zero rows enables Continue, and with automatic
            // processing checked the save continues at once; two rows disable Continue and leave
            // the timer as it was.
            continueButton.Enabled = locks.Tables[0].Rows.Count == 0;
            if (continueButton.Enabled && autoProcessCheck.Checked)
            {
                // The timer is turned off before the event so that a tick already posted finds
                // Enabled false and does not request another refresh.
                autoCheckTimer.Enabled = false;
                OnContinueLockUpdateSave();
            }
        }

        //Events
        private void OnRequestLockUpdate()
        {
            if (LockUpdate != null)
            {
                LockUpdate(this, EventArgs.Empty);
            }
        }

        private void OnContinueLockUpdateSave()
        {
            if (ContinueSave != null)
            {
                // Each raise builds new arguments from the fields stored by Draw.
                ContinueSave(this,
                    new LockedDayLocksContinueSaveEventArgs
                    {
                        SavePeriod = m_savePeriod,
                        Changes = m_changes,
                        Date = m_date,
                        Month = m_month,
                        Account = m_account,
                        Mode = m_mode,
                        UIDs = m_uids,
                        Enabled = m_enabled,
                        ObjectCode = m_objectCode,
                        Level = m_level
                    });
            }
        }

        private void OnCancelLockUpdateSave()
        {
            if (CancelSave != null)
            {
                // Only raises the event; the stored save parameters and the timer are left as they
                // are.
                CancelSave(this, EventArgs.Empty);
            }
        }

        //Designer events
        private void RefreshButtonClick(object sender, EventArgs e)
        {
            OnRequestLockUpdate();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            OnCancelLockUpdateSave();
        }

        private void ContinueButtonClick(object sender, EventArgs e)
        {
            OnContinueLockUpdateSave();
        }

        private void AutoProcessCheckAfterCheckStateChanged(object sender, EventArgs e)
        {
            // Polling runs only while automatic processing is on and Continue is still disabled;
            // checking the box when Continue is already enabled does not continue the save, which
            // waits for a click or a refresh.
            autoCheckTimer.Enabled = autoProcessCheck.Checked && !continueButton.Enabled;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI thread, so the
        /// refresh request is posted to the context of the thread that created the view.
        /// </summary>
        private void AutoCheckTimerTick(object sender, ElapsedEventArgs e)
        {
            if (m_uiContext == null)
            {
                OnRequestLockUpdate();
                return;
            }
            m_uiContext.Post(state =>
            {
                // The posted callback runs later, so Enabled is checked again in case InitGrid or
                // unchecking the box stopped the timer in between.
                if (autoCheckTimer.Enabled)
                    OnRequestLockUpdate();
            }, null);
        }
        #endregion
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is created without the components container, so it is disposed here
            // separately; components.Dispose does not reach it.
            if (disposing && (autoCheckTimer != null))
            {
                autoCheckTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance4 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance5 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance6 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance7 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance8 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance9 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance10 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance11 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance12 = new Allabex.Core.MonoControls.MonoAppearance();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.autoProcessCheck = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.continueButton = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.cancelButton = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.refreshButton = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.locksGrid = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            this.autoCheckTimer = new System.Timers.Timer();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoProcessCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.locksGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.autoProcessCheck);
            this.ksPanel1.Controls.Add(this.continueButton);
            this.ksPanel1.Controls.Add(this.cancelButton);
            this.ksPanel1.Controls.Add(this.refreshButton);
            this.ksPanel1.Controls.Add(this.locksGrid);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(575, 335);
            this.ksPanel1.TabIndex = 0;
            // 
            // autoProcessCheck
            // 
            this.autoProcessCheck.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left;
            this.autoProcessCheck.AutoSize = true;
            this.autoProcessCheck.Location = new System.Drawing.Point(120, 302);
            this.autoProcessCheck.Name = "autoProcessCheck";
            this.autoProcessCheck.Size = new System.Drawing.Size(167, 17);
            this.autoProcessCheck.TabIndex = 14;
            this.autoProcessCheck.Text = "Автоматическая обработка";
            this.autoProcessCheck.AfterCheckStateChanged += new Allabex.Core.MonoControls.MonoGtkEditors.AfterCheckStateChangedHandler(this.AutoProcessCheckAfterCheckStateChanged);
            // 
            // continueButton
            // 
            this.continueButton.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.continueButton.Enabled = false;
            this.continueButton.Location = new System.Drawing.Point(376, 299);
            this.continueButton.Name = "continueButton";
            this.continueButton.Size = new System.Drawing.Size(90, 23);
            this.continueButton.TabIndex = 13;
            this.continueButton.Text = "Продолжить";
            this.continueButton.Click += new System.EventHandler(this.ContinueButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.cancelButton.Location = new System.Drawing.Point(472, 299);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 23);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left;
            this.refreshButton.Location = new System.Drawing.Point(12, 299);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(90, 23);
            this.refreshButton.TabIndex = 11;
            this.refreshButton.Text = "Обновить";
            this.refreshButton.Click += new System.EventHandler(this.RefreshButtonClick);
            // 
            // locksGrid
            // 
            this.locksGrid.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right | Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
            monoAppearance1.BackColor = System.Drawing.SystemColors.Window;
            monoAppearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            monoAppearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            monoAppearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            monoAppearance2.BorderColor = System.Drawing.SystemColors.Window;
            monoAppearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            monoAppearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            monoAppearance4.BackColor2 = System.Drawing.SystemColors.Control;
            monoAppearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            monoAppearance5.BackColor = System.Drawing.SystemColors.Window;
            monoAppearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            monoAppearance6.BackColor = System.Drawing.SystemColors.Highlight;
            monoAppearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            monoAppearance7.BackColor = System.Drawing.SystemColors.Window;
            monoAppearance8.BorderColor = System.Drawing.Color.Silver;
            monoAppearance9.BackColor = System.Drawing.SystemColors.Control;
            monoAppearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            monoAppearance9.BorderColor = System.Drawing.SystemColors.Window;
            monoAppearance10.TextHAlignAsString = "Left";
            monoAppearance11.BackColor = System.Drawing.SystemColors.Window;
            monoAppearance11.BorderColor = System.Drawing.Color.Silver;
            monoAppearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.locksGrid.Location = new System.Drawing.Point(12, 12);
            this.locksGrid.Name = "locksGrid";
            this.locksGrid.Size = new System.Drawing.Size(550, 281);
            this.locksGrid.TabIndex = 10;
            this.locksGrid.Text = "ultraGrid1";
            // 
            // autoCheckTimer
            // 
            this.autoCheckTimer.Interval = 5000D;
            this.autoCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.AutoCheckTimerTick);
            // 
            // LockedDayLocksView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Список блокировок";
            this.Size = new System.Drawing.Size(575, 335);
            this.Controls.Add(this.ksPanel1);
            this.Name = "LockedDayLocksView";
            this.Text = "Список блокировок";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoProcessCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.locksGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Controls

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor autoProcessCheck;
        private Allabex.Core.MonoControls.Misc.MonoButton continueButton;
        private Allabex.Core.MonoControls.Misc.MonoButton cancelButton;
        private Allabex.Core.MonoControls.Misc.MonoButton refreshButton;
        private Allabex.Core.MonoControls.Grid.MonoGridControl locksGrid;
        private System.Timers.Timer autoCheckTimer;
        #endregion
    }
}
