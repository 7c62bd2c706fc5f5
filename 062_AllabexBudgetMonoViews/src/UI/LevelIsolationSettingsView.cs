/*
 * Dialog view for changing a document's isolation level. Draw copies the title and the current and
 * new levels from the outcome identifier into the editors, then fills the grid from the relational
 * outcome's table of days that need reclosing. Editing the new level writes it back into the
 * identifier and raises Reload, and RefreshView then rebuilds the grid. OK asks for confirmation
 * before raising SaveChanges, and the form will not close while the view context is animated.
 */
using System;
using System.Linq;
using System.Data;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.ResourceProvider;
using Allabex.Budget.Views;

namespace Allabex.Budget.MonoViews.UI
{
    public class LevelIsolationSettingsView : NestedFormView, ILevelIsolationSettingsView
    {
        private System.ComponentModel.IContainer components = null;
        public LevelIsolationSettingsView()
            : base()
        {
            InitializeComponent();
            this.Icon = ResourceProvider.LoadIconFromImage("settings");
            this.Text = "Изменение уровня изоляции";
            FormUtils.SetPlatformSpecificFont(this);
        }

        public override void Draw(IViewState viewState)
        {
            // The outcome identifier must be a LevelIsolationSettingsIdentifier; each of these
            // three casts throws InvalidCastException otherwise.
            uteDocCode.Text = ((LevelIsolationSettingsIdentifier)OutcomeInfo.OutcomeIdentifier).Title;
            uneLevelPrev.Value = ((LevelIsolationSettingsIdentifier)OutcomeInfo.OutcomeIdentifier).LevelPrev;
            uneLevelNew.Value = ((LevelIsolationSettingsIdentifier)OutcomeInfo.OutcomeIdentifier).LevelNew;
            // The grid is configured only here, before its first binding; RefreshView rebinds
            // through InitGrid alone.
            GridUtils.Configure(ultraGrid);
            InitGrid();
            base.Draw(viewState);
        }

        private void InitGrid()
        {
            // The table must have DATE, BACCOUNT, CBACCOUNT and LEVELS columns, because a missing
            // name makes the indexer return null and the caption assignment throw.
            DataTable dt = ((Core.Data.RelationalOutcome)OutcomeInfo.Outcome).ToDataTable();
            dt.Columns["DATE"].Caption = "Дата закрытия";
            // BACCOUNT keeps its own caption with a prefix added in front, while the other columns
            // get fixed captions.
            dt.Columns["BACCOUNT"].Caption = "~H_" + dt.Columns["BACCOUNT"].Caption;
            dt.Columns["CBACCOUNT"].Caption = "Счет бюджета";
            dt.Columns["LEVELS"].Caption = "Уровень закрытия";           
            ultraGrid.DataSource = dt;
            GridUtils.SetColumnProperties(ultraGrid, true, true);
            // One row per day, so a table of 3 rows shows the count 3 in the status bar.
            ultraStatusBar.Text = string.Format("Количество дней, требующих перезакрытия - {0}", dt.Rows.Count);
        }

        public override void RefreshView(IViewState viewState)
        {
            // Only the grid is rebuilt here; the document title and level editors keep the values
            // set in Draw.
            InitGrid();
            base.RefreshView(viewState);
        }

        public event Core.Views.Events.ViewEventHandler<ILevelIsolationSettingsView, EventArgs> Reload;
        public event Core.Views.Events.ViewEventHandler<ILevelIsolationSettingsView, EventArgs> SaveChanges;

        private void utbOK_Click(object sender, EventArgs e)
        {
            // Answering anything but Yes returns before SaveChanges is raised.
            if (!ConfirmLongOperation())
                return;

            // нажатие кнопки OK 
            if (SaveChanges != null)
            {
                // Handlers receive null event args and must read the new level from the identifier
                // instead.
                SaveChanges(this, null);
            }
             
        }

        private bool ConfirmLongOperation()
        {
            // Only an explicit Yes counts as consent; any other dialog result returns false.
            return ChooseBox.Show("Процесс закрытия/открытия дней может занять много времени, в течении которого может быть заблокирован Центр Контролей. Вы действительно хотите продолжить?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes;
     
        }

        protected override void OnFormClosing(MonoFormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Set after the base call, so this decision overrides any Cancel value the base
            // handler left.
            e.Cancel = this.ViewContext.IsAnimated;
        }

        private void uneLevelNew_ValueChanged(object sender, EventArgs e)
        {
            ((LevelIsolationSettingsIdentifier)OutcomeInfo.OutcomeIdentifier).LevelNew = (int) uneLevelNew.Value;

            if (Reload != null)
            {
                Reload(this, null);
            }
        }

        #region Конструктор и поля формы

        /// <summary>
        /// Disposes designer components only when called from Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private KSPanel ksPanel1;
        private MonoLabel ultraLabel1;
        private Core.MonoControls.MonoGtkEditors.MonoTextEditor uteDocCode;
        private Allabex.Core.MonoControls.Misc.MonoGroupBox ultraGroupBox1;
        private MonoLabel ultraLabel2;
        private Core.MonoControls.MonoGtkEditors.MonoNumericEditor uneLevelPrev;
        private MonoLabel ultraLabel3;
        private Core.MonoControls.MonoGtkEditors.MonoNumericEditor uneLevelNew;
        private Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar ultraStatusBar;
        private Allabex.Core.MonoControls.Misc.MonoButton utbOK;
        private Allabex.Core.MonoControls.Misc.MonoButton utbClose;
        private Core.MonoControls.Grid.MonoGridControl ultraGrid;
        private MonoLabel ultraLabel4;


        /// <summary>
        /// Layout stays suspended until every control is configured and added to the panel.
        /// </summary>
        private void InitializeComponent()
        {
            MonoAppearance groupBoxAppearance = new MonoAppearance();
            ksPanel1 = new KSPanel();
            ultraLabel4 = new MonoLabel();
            utbOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            utbClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            ultraGrid = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            ultraStatusBar = new Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
            ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            uneLevelNew = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
            ultraLabel3 = new MonoLabel();
            uneLevelPrev = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
            ultraLabel2 = new MonoLabel();
            ultraLabel1 = new MonoLabel();
            uteDocCode = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ultraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ultraStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ultraGroupBox1)).BeginInit();
            ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(uneLevelNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(uneLevelPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(uteDocCode)).BeginInit();
            SuspendLayout();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(this.ultraLabel4);
            ksPanel1.Controls.Add(this.utbOK);
            ksPanel1.Controls.Add(this.utbClose);
            ksPanel1.Controls.Add(this.ultraGrid);
            ksPanel1.Controls.Add(this.ultraStatusBar);
            ksPanel1.Controls.Add(this.ultraGroupBox1);
            ksPanel1.Controls.Add(this.ultraLabel1);
            ksPanel1.Controls.Add(this.uteDocCode);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new System.Drawing.Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new System.Drawing.Size(584, 362);
            ksPanel1.TabIndex = 0;
            // 
            // ultraLabel4
            // 
            ultraLabel4.Location = new System.Drawing.Point(12, 106);
            ultraLabel4.Name = "ultraLabel4";
            ultraLabel4.Size = new System.Drawing.Size(560, 23);
            ultraLabel4.TabIndex = 20;
            ultraLabel4.Text = " Информация о днях, требующих перезакрытия:";
            // 
            // utbOK
            // 
            utbOK.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            utbOK.Location = new System.Drawing.Point(416, 310);
            utbOK.Name = "utbOK";
            utbOK.Size = new System.Drawing.Size(75, 23);
            utbOK.TabIndex = 18;
            utbOK.Text = "ОК";
            utbOK.Click += new EventHandler(utbOK_Click);
            // 
            // utbClose
            // 
            utbClose.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            utbClose.DialogResult = MonoDialogResult.Cancel;
            utbClose.Location = new System.Drawing.Point(497, 310);
            utbClose.Name = "utbClose";
            utbClose.Size = new System.Drawing.Size(75, 23);
            utbClose.TabIndex = 19;
            utbClose.Text = "Отмена";
            // 
            // ultraGrid
            // 
            ultraGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ultraGrid.Location = new System.Drawing.Point(12, 130);
            ultraGrid.Name = "ultraGrid";
            ultraGrid.Size = new System.Drawing.Size(560, 171);
            ultraGrid.TabIndex = 17;
            ultraGrid.Text = "ultraGrid1";
            // 
            // ultraStatusBar
            // 
            ultraStatusBar.Location = new System.Drawing.Point(0, 339);
            ultraStatusBar.Name = "ultraStatusBar";
            ultraStatusBar.Size = new System.Drawing.Size(584, 23);
            ultraStatusBar.TabIndex = 3;
            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right);
            groupBoxAppearance.BackColorAlpha = MonoAlpha.Transparent;
            ultraGroupBox1.Appearance = groupBoxAppearance;
            ultraGroupBox1.Controls.Add(this.uneLevelNew);
            ultraGroupBox1.Controls.Add(this.ultraLabel3);
            ultraGroupBox1.Controls.Add(this.uneLevelPrev);
            ultraGroupBox1.Controls.Add(this.ultraLabel2);
            ultraGroupBox1.Location = new System.Drawing.Point(12, 41);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new System.Drawing.Size(560, 59);
            ultraGroupBox1.TabIndex = 2;
            ultraGroupBox1.Text = "Уровень изоляции";
            // 
            // uneLevelNew
            // 
            uneLevelNew.Location = new System.Drawing.Point(297, 24);
            uneLevelNew.MaxValue = 100;
            uneLevelNew.MinValue = 1;
            uneLevelNew.Name = "uneLevelNew";
            uneLevelNew.PromptChar = ' ';
            uneLevelNew.Size = new System.Drawing.Size(65, 21);
            uneLevelNew.SpinButtonDisplayStyle = Core.MonoControls.MonoButtonDisplayStyle.Always;
            uneLevelNew.TabIndex = 3;
            uneLevelNew.ValueChanged += new EventHandler(uneLevelNew_ValueChanged);
            // 
            // ultraLabel3
            // 
            ultraLabel3.Location = new System.Drawing.Point(178, 28);
            ultraLabel3.Name = "ultraLabel3";
            ultraLabel3.Size = new System.Drawing.Size(113, 23);
            ultraLabel3.TabIndex = 2;
            ultraLabel3.Text = "Устанавливаемый:";
            // 
            // uneLevelPrev
            // 
            uneLevelPrev.Location = new System.Drawing.Point(87, 24);
            uneLevelPrev.MaxValue = 100;
            uneLevelPrev.MinValue = 1;
            uneLevelPrev.Name = "uneLevelPrev";
            uneLevelPrev.PromptChar = ' ';
            uneLevelPrev.ReadOnly = true;
            uneLevelPrev.Size = new System.Drawing.Size(65, 21);
            uneLevelPrev.SpinButtonDisplayStyle = Core.MonoControls.MonoButtonDisplayStyle.Always;
            uneLevelPrev.TabIndex = 1;
            // 
            // ultraLabel2
            // 
            ultraLabel2.Location = new System.Drawing.Point(15, 28);
            ultraLabel2.Name = "ultraLabel2";
            ultraLabel2.Size = new System.Drawing.Size(66, 23);
            ultraLabel2.TabIndex = 0;
            ultraLabel2.Text = "Текущий:";
            // 
            // ultraLabel1
            // 
            ultraLabel1.Location = new System.Drawing.Point(12, 12);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new System.Drawing.Size(72, 23);
            ultraLabel1.TabIndex = 1;
            ultraLabel1.Text = "Документ:";
            // 
            // uteDocCode
            // 
            uteDocCode.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right);
            uteDocCode.Location = new System.Drawing.Point(90, 8);
            uteDocCode.Name = "uteDocCode";
            uteDocCode.ReadOnly = true;
            uteDocCode.Size = new System.Drawing.Size(482, 21);
            uteDocCode.TabIndex = 0;
            // 
            // LevelIsolationSettingsView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = Core.MonoControls.AutoScaleMode.Font;
            Caption = "LevelIsolationView";
            Size = new System.Drawing.Size(584, 362);
            Controls.Add(ksPanel1);
            Name = "LevelIsolationSettingsView";
            Text = "LevelIsolationView";
            ksPanel1.ResumeLayout(false);
            ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ultraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ultraStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ultraGroupBox1)).EndInit();
            ultraGroupBox1.ResumeLayout(false);
            ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(uneLevelNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(uneLevelPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(uteDocCode)).EndInit();
            ResumeLayout(false);

        }

        #endregion

    }
}
