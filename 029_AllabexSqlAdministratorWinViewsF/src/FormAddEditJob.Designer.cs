namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormAddEditJob
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem16 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem17 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2_ = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddEditJob));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.numDaily_Interval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.cbWeekly_5 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWeekly_6 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWeekly_7 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWeekly_4 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWeekly_3 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWeekly_2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWeekly_1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.numWeekly_Interval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rbMonthlyRelative = new System.Windows.Forms.RadioButton();
            this.rbMonthly = new System.Windows.Forms.RadioButton();
            this.numMonthlyRelative_MonthInterval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.cbMonthlyRelativeInterval = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cbMonthlyFreqRelativeInterval = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.numMonthly_MonthInterval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.numMonthly_Interval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dtpOnce_StartTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.uteCmd = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.gbDailyFrequency = new Infragistics.Win.Misc.UltraGroupBox();
            this.dtpEndTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.rbDailyFreq_once = new System.Windows.Forms.RadioButton();
            this.dtpStartTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.rbDailyFreq_more = new System.Windows.Forms.RadioButton();
            this.cbDailyFreq_more_subday_type = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.numDailyFreq_more_subday_interval = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.dtpDailyFreq_onceTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.dtpEndDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.dtpStartDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.cbEndDate = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.tbJobName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cbDatabase = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ultraButton2 = new Infragistics.Win.Misc.UltraButton();
            this.btOk = new Infragistics.Win.Misc.UltraButton();
            this.cbEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDaily_Interval)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWeekly_Interval)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthlyRelative_MonthInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMonthlyRelativeInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMonthlyFreqRelativeInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthly_MonthInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthly_Interval)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpOnce_StartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbDailyFrequency)).BeginInit();
            this.gbDailyFrequency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDailyFreq_more_subday_type)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDailyFreq_more_subday_interval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDailyFreq_onceTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpEndDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpStartDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbEndDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbJobName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDatabase)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnabled)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.numDaily_Interval);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel9);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel10);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(23, 1);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(453, 102);
            // 
            // numDaily_Interval
            // 
            this.numDaily_Interval.Location = new System.Drawing.Point(54, 20);
            this.numDaily_Interval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numDaily_Interval.MaxValue = ((object)(9999));
            this.numDaily_Interval.MinValue = ((object)(1));
            this.numDaily_Interval.Name = "numDaily_Interval";
            this.numDaily_Interval.Size = new System.Drawing.Size(64, 21);
            this.numDaily_Interval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numDaily_Interval.TabIndex = 11;
            this.numDaily_Interval.Value = ((object)(1));
            // 
            // ultraLabel9
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel9.Appearance = appearance2;
            this.ultraLabel9.AutoSize = true;
            this.ultraLabel9.Location = new System.Drawing.Point(124, 23);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(29, 14);
            this.ultraLabel9.TabIndex = 9;
            this.ultraLabel9.Text = "день";
            // 
            // ultraLabel10
            // 
            appearance15.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel10.Appearance = appearance15;
            this.ultraLabel10.AutoSize = true;
            this.ultraLabel10.Location = new System.Drawing.Point(4, 23);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(45, 14);
            this.ultraLabel10.TabIndex = 8;
            this.ultraLabel10.Text = "каждый";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_5);
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_6);
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_7);
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_4);
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_3);
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_2);
            this.ultraTabPageControl2.Controls.Add(this.cbWeekly_1);
            this.ultraTabPageControl2.Controls.Add(this.numWeekly_Interval);
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel11);
            this.ultraTabPageControl2.Controls.Add(this.ultraLabel12);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(453, 102);
            // 
            // cbWeekly_5
            // 
            appearance19.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_5.Appearance = appearance19;
            this.cbWeekly_5.AutoSize = true;
            this.cbWeekly_5.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_5.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_5.Location = new System.Drawing.Point(219, 55);
            this.cbWeekly_5.Name = "cbWeekly_5";
            this.cbWeekly_5.Size = new System.Drawing.Size(65, 17);
            this.cbWeekly_5.TabIndex = 5;
            this.cbWeekly_5.Text = "Пятницу";
            // 
            // cbWeekly_6
            // 
            appearance23.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_6.Appearance = appearance23;
            this.cbWeekly_6.AutoSize = true;
            this.cbWeekly_6.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_6.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_6.Location = new System.Drawing.Point(341, 56);
            this.cbWeekly_6.Name = "cbWeekly_6";
            this.cbWeekly_6.Size = new System.Drawing.Size(65, 17);
            this.cbWeekly_6.TabIndex = 6;
            this.cbWeekly_6.Text = "Субботу";
            // 
            // cbWeekly_7
            // 
            appearance26.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_7.Appearance = appearance26;
            this.cbWeekly_7.AutoSize = true;
            this.cbWeekly_7.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_7.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_7.Location = new System.Drawing.Point(341, 82);
            this.cbWeekly_7.Name = "cbWeekly_7";
            this.cbWeekly_7.Size = new System.Drawing.Size(89, 17);
            this.cbWeekly_7.TabIndex = 7;
            this.cbWeekly_7.Text = "Воскресенье";
            // 
            // cbWeekly_4
            // 
            appearance22.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_4.Appearance = appearance22;
            this.cbWeekly_4.AutoSize = true;
            this.cbWeekly_4.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_4.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_4.Location = new System.Drawing.Point(116, 82);
            this.cbWeekly_4.Name = "cbWeekly_4";
            this.cbWeekly_4.Size = new System.Drawing.Size(63, 17);
            this.cbWeekly_4.TabIndex = 4;
            this.cbWeekly_4.Text = "Четверг";
            // 
            // cbWeekly_3
            // 
            appearance21.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_3.Appearance = appearance21;
            this.cbWeekly_3.AutoSize = true;
            this.cbWeekly_3.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_3.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_3.Location = new System.Drawing.Point(116, 56);
            this.cbWeekly_3.Name = "cbWeekly_3";
            this.cbWeekly_3.Size = new System.Drawing.Size(54, 17);
            this.cbWeekly_3.TabIndex = 3;
            this.cbWeekly_3.Text = "Среду";
            // 
            // cbWeekly_2
            // 
            appearance20.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_2.Appearance = appearance20;
            this.cbWeekly_2.AutoSize = true;
            this.cbWeekly_2.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_2.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_2.Location = new System.Drawing.Point(5, 82);
            this.cbWeekly_2.Name = "cbWeekly_2";
            this.cbWeekly_2.Size = new System.Drawing.Size(65, 17);
            this.cbWeekly_2.TabIndex = 2;
            this.cbWeekly_2.Text = "Вторник";
            // 
            // cbWeekly_1
            // 
            appearance25.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_1.Appearance = appearance25;
            this.cbWeekly_1.AutoSize = true;
            this.cbWeekly_1.BackColor = System.Drawing.Color.Transparent;
            this.cbWeekly_1.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbWeekly_1.Location = new System.Drawing.Point(5, 56);
            this.cbWeekly_1.Name = "cbWeekly_1";
            this.cbWeekly_1.Size = new System.Drawing.Size(92, 17);
            this.cbWeekly_1.TabIndex = 1;
            this.cbWeekly_1.Text = "Понедельник";
            // 
            // numWeekly_Interval
            // 
            this.numWeekly_Interval.Location = new System.Drawing.Point(54, 20);
            this.numWeekly_Interval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numWeekly_Interval.MaxValue = ((object)(9999));
            this.numWeekly_Interval.MinValue = ((object)(1));
            this.numWeekly_Interval.Name = "numWeekly_Interval";
            this.numWeekly_Interval.Size = new System.Drawing.Size(64, 21);
            this.numWeekly_Interval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numWeekly_Interval.TabIndex = 0;
            this.numWeekly_Interval.Value = ((object)(1));
            // 
            // ultraLabel11
            // 
            appearance24.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel11.Appearance = appearance24;
            this.ultraLabel11.AutoSize = true;
            this.ultraLabel11.Location = new System.Drawing.Point(124, 23);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(60, 14);
            this.ultraLabel11.TabIndex = 13;
            this.ultraLabel11.Text = "неделю в :";
            // 
            // ultraLabel12
            // 
            appearance16.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel12.Appearance = appearance16;
            this.ultraLabel12.AutoSize = true;
            this.ultraLabel12.Location = new System.Drawing.Point(4, 23);
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.Size = new System.Drawing.Size(45, 14);
            this.ultraLabel12.TabIndex = 12;
            this.ultraLabel12.Text = "каждую";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.rbMonthlyRelative);
            this.ultraTabPageControl3.Controls.Add(this.rbMonthly);
            this.ultraTabPageControl3.Controls.Add(this.numMonthlyRelative_MonthInterval);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel15);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel14);
            this.ultraTabPageControl3.Controls.Add(this.cbMonthlyRelativeInterval);
            this.ultraTabPageControl3.Controls.Add(this.cbMonthlyFreqRelativeInterval);
            this.ultraTabPageControl3.Controls.Add(this.numMonthly_MonthInterval);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel13);
            this.ultraTabPageControl3.Controls.Add(this.numMonthly_Interval);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel4);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel5);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(453, 102);
            // 
            // rbMonthlyRelative
            // 
            this.rbMonthlyRelative.AutoSize = true;
            this.rbMonthlyRelative.Location = new System.Drawing.Point(13, 65);
            this.rbMonthlyRelative.Name = "rbMonthlyRelative";
            this.rbMonthlyRelative.Size = new System.Drawing.Size(14, 13);
            this.rbMonthlyRelative.TabIndex = 5;
            this.rbMonthlyRelative.UseVisualStyleBackColor = true;
            // 
            // rbMonthly
            // 
            this.rbMonthly.AutoSize = true;
            this.rbMonthly.Checked = true;
            this.rbMonthly.Location = new System.Drawing.Point(13, 24);
            this.rbMonthly.Name = "rbMonthly";
            this.rbMonthly.Size = new System.Drawing.Size(14, 13);
            this.rbMonthly.TabIndex = 0;
            this.rbMonthly.TabStop = true;
            this.rbMonthly.UseVisualStyleBackColor = true;
            // 
            // numMonthlyRelative_MonthInterval
            // 
            this.numMonthlyRelative_MonthInterval.Location = new System.Drawing.Point(329, 60);
            this.numMonthlyRelative_MonthInterval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numMonthlyRelative_MonthInterval.MaxValue = ((object)(9999));
            this.numMonthlyRelative_MonthInterval.MinValue = ((object)(1));
            this.numMonthlyRelative_MonthInterval.Name = "numMonthlyRelative_MonthInterval";
            this.numMonthlyRelative_MonthInterval.Size = new System.Drawing.Size(46, 21);
            this.numMonthlyRelative_MonthInterval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numMonthlyRelative_MonthInterval.TabIndex = 9;
            this.numMonthlyRelative_MonthInterval.Value = ((object)(1));
            // 
            // ultraLabel15
            // 
            appearance17.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel15.Appearance = appearance17;
            this.ultraLabel15.AutoSize = true;
            this.ultraLabel15.Location = new System.Drawing.Point(384, 66);
            this.ultraLabel15.Name = "ultraLabel15";
            this.ultraLabel15.Size = new System.Drawing.Size(37, 14);
            this.ultraLabel15.TabIndex = 10;
            this.ultraLabel15.Text = "месяц";
            // 
            // ultraLabel14
            // 
            appearance18.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel14.Appearance = appearance18;
            this.ultraLabel14.AutoSize = true;
            this.ultraLabel14.Location = new System.Drawing.Point(279, 64);
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.Size = new System.Drawing.Size(45, 14);
            this.ultraLabel14.TabIndex = 8;
            this.ultraLabel14.Text = "каждый";
            // 
            // cbMonthlyRelativeInterval
            // 
            this.cbMonthlyRelativeInterval.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem1.DataValue = "воскресеньям";
            valueListItem1.DisplayText = "воскресеньям";
            valueListItem2.DataValue = "понедельникам";
            valueListItem2.DisplayText = "понедельникам";
            valueListItem3.DataValue = "вторникам";
            valueListItem3.DisplayText = "вторникам";
            valueListItem4.DataValue = "средам";
            valueListItem4.DisplayText = "средам";
            valueListItem5.DataValue = "четвергам";
            valueListItem5.DisplayText = "четвергам";
            valueListItem6.DataValue = "пятницам";
            valueListItem6.DisplayText = "пятницам";
            valueListItem7.DataValue = "субботам";
            valueListItem7.DisplayText = "субботам";
            valueListItem8.DataValue = "дням";
            valueListItem8.DisplayText = "дням";
            valueListItem9.DataValue = "будним дням";
            valueListItem9.DisplayText = "будним дням";
            valueListItem10.DataValue = "выходным дням";
            valueListItem10.DisplayText = "выходным дням";
            this.cbMonthlyRelativeInterval.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6,
            valueListItem7,
            valueListItem8,
            valueListItem9,
            valueListItem10});
            this.cbMonthlyRelativeInterval.Location = new System.Drawing.Point(149, 61);
            this.cbMonthlyRelativeInterval.Name = "cbMonthlyRelativeInterval";
            this.cbMonthlyRelativeInterval.Size = new System.Drawing.Size(121, 21);
            this.cbMonthlyRelativeInterval.TabIndex = 7;
            // 
            // cbMonthlyFreqRelativeInterval
            // 
            this.cbMonthlyFreqRelativeInterval.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem11.DataValue = "по первым";
            valueListItem11.DisplayText = "по первым";
            valueListItem12.DataValue = "по вторым";
            valueListItem12.DisplayText = "по вторым";
            valueListItem13.DataValue = "по третим";
            valueListItem13.DisplayText = "по третим";
            valueListItem14.DataValue = "по четвертым";
            valueListItem14.DisplayText = "по четвертым";
            valueListItem15.DataValue = "по последним";
            valueListItem15.DisplayText = "по последним";
            this.cbMonthlyFreqRelativeInterval.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem11,
            valueListItem12,
            valueListItem13,
            valueListItem14,
            valueListItem15});
            this.cbMonthlyFreqRelativeInterval.Location = new System.Drawing.Point(43, 61);
            this.cbMonthlyFreqRelativeInterval.Name = "cbMonthlyFreqRelativeInterval";
            this.cbMonthlyFreqRelativeInterval.Size = new System.Drawing.Size(100, 21);
            this.cbMonthlyFreqRelativeInterval.TabIndex = 6;
            // 
            // numMonthly_MonthInterval
            // 
            this.numMonthly_MonthInterval.Location = new System.Drawing.Point(193, 19);
            this.numMonthly_MonthInterval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numMonthly_MonthInterval.MaxValue = ((object)(100));
            this.numMonthly_MonthInterval.MinValue = ((object)(1));
            this.numMonthly_MonthInterval.Name = "numMonthly_MonthInterval";
            this.numMonthly_MonthInterval.Size = new System.Drawing.Size(46, 21);
            this.numMonthly_MonthInterval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numMonthly_MonthInterval.TabIndex = 3;
            this.numMonthly_MonthInterval.Value = ((object)(1));
            // 
            // ultraLabel13
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel13.Appearance = appearance1;
            this.ultraLabel13.AutoSize = true;
            this.ultraLabel13.Location = new System.Drawing.Point(248, 25);
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.Size = new System.Drawing.Size(43, 14);
            this.ultraLabel13.TabIndex = 4;
            this.ultraLabel13.Text = "месяца";
            // 
            // numMonthly_Interval
            // 
            this.numMonthly_Interval.Location = new System.Drawing.Point(60, 20);
            this.numMonthly_Interval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numMonthly_Interval.MaxValue = ((object)(1000));
            this.numMonthly_Interval.MinValue = ((object)(1));
            this.numMonthly_Interval.Name = "numMonthly_Interval";
            this.numMonthly_Interval.Size = new System.Drawing.Size(46, 21);
            this.numMonthly_Interval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numMonthly_Interval.TabIndex = 1;
            this.numMonthly_Interval.Value = ((object)(1));
            // 
            // ultraLabel4
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel4.Appearance = appearance3;
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new System.Drawing.Point(115, 26);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(76, 14);
            this.ultraLabel4.TabIndex = 2;
            this.ultraLabel4.Text = "день каждого";
            // 
            // ultraLabel5
            // 
            appearance11.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel5.Appearance = appearance11;
            this.ultraLabel5.AutoSize = true;
            this.ultraLabel5.Location = new System.Drawing.Point(42, 23);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(12, 14);
            this.ultraLabel5.TabIndex = 15;
            this.ultraLabel5.Text = "В";
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.dtpOnce_StartTime);
            this.ultraTabPageControl4.Controls.Add(this.ultraLabel16);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(453, 102);
            // 
            // dtpOnce_StartTime
            // 
            this.dtpOnce_StartTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.dtpOnce_StartTime.FormatString = "hh:mm:ss";
            this.dtpOnce_StartTime.Location = new System.Drawing.Point(18, 20);
            this.dtpOnce_StartTime.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.dtpOnce_StartTime.MaskInput = "hh:mm:ss";
            this.dtpOnce_StartTime.Name = "dtpOnce_StartTime";
            this.dtpOnce_StartTime.Size = new System.Drawing.Size(95, 21);
            this.dtpOnce_StartTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.dtpOnce_StartTime.TabIndex = 12;
            // 
            // ultraLabel16
            // 
            appearance14.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel16.Appearance = appearance14;
            this.ultraLabel16.AutoSize = true;
            this.ultraLabel16.Location = new System.Drawing.Point(3, 24);
            this.ultraLabel16.Name = "ultraLabel16";
            this.ultraLabel16.Size = new System.Drawing.Size(10, 14);
            this.ultraLabel16.TabIndex = 11;
            this.ultraLabel16.Text = "в";
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(453, 102);
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(453, 102);
            // 
            // uteCmd
            // 
            this.uteCmd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uteCmd.Location = new System.Drawing.Point(104, 47);
            this.uteCmd.Multiline = true;
            this.uteCmd.Name = "uteCmd";
            this.uteCmd.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.uteCmd.Size = new System.Drawing.Size(407, 62);
            this.uteCmd.TabIndex = 0;
            // 
            // ultraLabel1
            // 
            appearance31.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = appearance31;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 22);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(86, 14);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Наименование:";
            // 
            // ultraLabel2
            // 
            appearance32.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Appearance = appearance32;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(12, 47);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(55, 14);
            this.ultraLabel2.TabIndex = 3;
            this.ultraLabel2.Text = "Команда:";
            // 
            // ultraLabel3
            // 
            appearance12.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.Appearance = appearance12;
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new System.Drawing.Point(12, 117);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(75, 14);
            this.ultraLabel3.TabIndex = 4;
            this.ultraLabel3.Text = "База данных:";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.gbDailyFrequency);
            this.ultraGroupBox1.Controls.Add(this.dtpEndDate);
            this.ultraGroupBox1.Controls.Add(this.dtpStartDate);
            this.ultraGroupBox1.Controls.Add(this.ultraTabControl1);
            this.ultraGroupBox1.Controls.Add(this.cbEndDate);
            this.ultraGroupBox1.Controls.Add(this.cbType);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox1.Location = new System.Drawing.Point(15, 155);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(496, 302);
            this.ultraGroupBox1.TabIndex = 5;
            this.ultraGroupBox1.Text = "Расписание";
            // 
            // gbDailyFrequency
            // 
            this.gbDailyFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDailyFrequency.Controls.Add(this.dtpEndTime);
            this.gbDailyFrequency.Controls.Add(this.rbDailyFreq_once);
            this.gbDailyFrequency.Controls.Add(this.dtpStartTime);
            this.gbDailyFrequency.Controls.Add(this.rbDailyFreq_more);
            this.gbDailyFrequency.Controls.Add(this.cbDailyFreq_more_subday_type);
            this.gbDailyFrequency.Controls.Add(this.ultraLabel7);
            this.gbDailyFrequency.Controls.Add(this.numDailyFreq_more_subday_interval);
            this.gbDailyFrequency.Controls.Add(this.ultraLabel8);
            this.gbDailyFrequency.Controls.Add(this.dtpDailyFreq_onceTime);
            this.gbDailyFrequency.Location = new System.Drawing.Point(9, 187);
            this.gbDailyFrequency.Name = "gbDailyFrequency";
            this.gbDailyFrequency.Size = new System.Drawing.Size(479, 104);
            this.gbDailyFrequency.TabIndex = 12;
            this.gbDailyFrequency.Text = "Повторять задание в течении суток";
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEndTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.dtpEndTime.FormatString = "hh:mm:ss";
            this.dtpEndTime.Location = new System.Drawing.Point(350, 70);
            this.dtpEndTime.MaskInput = "hh:mm:ss";
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.Size = new System.Drawing.Size(95, 21);
            this.dtpEndTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.dtpEndTime.TabIndex = 6;
            // 
            // rbDailyFreq_once
            // 
            this.rbDailyFreq_once.AutoSize = true;
            this.rbDailyFreq_once.BackColor = System.Drawing.Color.Transparent;
            this.rbDailyFreq_once.Checked = true;
            this.rbDailyFreq_once.Location = new System.Drawing.Point(23, 19);
            this.rbDailyFreq_once.Name = "rbDailyFreq_once";
            this.rbDailyFreq_once.Size = new System.Drawing.Size(93, 17);
            this.rbDailyFreq_once.TabIndex = 0;
            this.rbDailyFreq_once.TabStop = true;
            this.rbDailyFreq_once.Text = "однократно в";
            this.rbDailyFreq_once.UseVisualStyleBackColor = false;
            this.rbDailyFreq_once.CheckedChanged += new System.EventHandler(this.rbDailyFreq_CheckedChanged);
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpStartTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.dtpStartTime.FormatString = "hh:mm:ss";
            this.dtpStartTime.Location = new System.Drawing.Point(349, 43);
            this.dtpStartTime.MaskInput = "hh:mm:ss";
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.Size = new System.Drawing.Size(95, 21);
            this.dtpStartTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.dtpStartTime.TabIndex = 5;
            // 
            // rbDailyFreq_more
            // 
            this.rbDailyFreq_more.AutoSize = true;
            this.rbDailyFreq_more.BackColor = System.Drawing.Color.Transparent;
            this.rbDailyFreq_more.Location = new System.Drawing.Point(23, 43);
            this.rbDailyFreq_more.Name = "rbDailyFreq_more";
            this.rbDailyFreq_more.Size = new System.Drawing.Size(120, 17);
            this.rbDailyFreq_more.TabIndex = 2;
            this.rbDailyFreq_more.Text = "повторять каждые";
            this.rbDailyFreq_more.UseVisualStyleBackColor = false;
            this.rbDailyFreq_more.CheckedChanged += new System.EventHandler(this.rbDailyFreq_CheckedChanged);
            // 
            // cbDailyFreq_more_subday_type
            // 
            this.cbDailyFreq_more_subday_type.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDailyFreq_more_subday_type.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem16.DataValue = "мин.";
            valueListItem16.DisplayText = "мин.";
            valueListItem17.DataValue = "часов";
            valueListItem17.DisplayText = "часов";
            this.cbDailyFreq_more_subday_type.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem16,
            valueListItem17});
            this.cbDailyFreq_more_subday_type.Location = new System.Drawing.Point(215, 45);
            this.cbDailyFreq_more_subday_type.Name = "cbDailyFreq_more_subday_type";
            this.cbDailyFreq_more_subday_type.Size = new System.Drawing.Size(78, 21);
            this.cbDailyFreq_more_subday_type.TabIndex = 4;
            // 
            // ultraLabel7
            // 
            appearance10.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel7.Appearance = appearance10;
            this.ultraLabel7.AutoSize = true;
            this.ultraLabel7.Location = new System.Drawing.Point(329, 45);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(10, 14);
            this.ultraLabel7.TabIndex = 8;
            this.ultraLabel7.Text = "c";
            // 
            // numDailyFreq_more_subday_interval
            // 
            this.numDailyFreq_more_subday_interval.Location = new System.Drawing.Point(148, 45);
            this.numDailyFreq_more_subday_interval.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numDailyFreq_more_subday_interval.MaxValue = ((object)(9999));
            this.numDailyFreq_more_subday_interval.MinValue = ((object)(1));
            this.numDailyFreq_more_subday_interval.Name = "numDailyFreq_more_subday_interval";
            this.numDailyFreq_more_subday_interval.Size = new System.Drawing.Size(61, 21);
            this.numDailyFreq_more_subday_interval.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.numDailyFreq_more_subday_interval.TabIndex = 3;
            this.numDailyFreq_more_subday_interval.Value = ((object)(1));
            // 
            // ultraLabel8
            // 
            appearance29.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel8.Appearance = appearance29;
            this.ultraLabel8.AutoSize = true;
            this.ultraLabel8.Location = new System.Drawing.Point(322, 74);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(17, 14);
            this.ultraLabel8.TabIndex = 9;
            this.ultraLabel8.Text = "по";
            // 
            // dtpDailyFreq_onceTime
            // 
            this.dtpDailyFreq_onceTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.dtpDailyFreq_onceTime.FormatString = "hh:mm:ss";
            this.dtpDailyFreq_onceTime.Location = new System.Drawing.Point(122, 16);
            this.dtpDailyFreq_onceTime.MaskInput = "hh:mm:ss";
            this.dtpDailyFreq_onceTime.Name = "dtpDailyFreq_onceTime";
            this.dtpDailyFreq_onceTime.Size = new System.Drawing.Size(88, 21);
            this.dtpDailyFreq_onceTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.dtpDailyFreq_onceTime.TabIndex = 1;
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEndDate.Enabled = false;
            this.dtpEndDate.Location = new System.Drawing.Point(387, 48);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(101, 21);
            this.dtpEndDate.TabIndex = 2;
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpStartDate.Location = new System.Drawing.Point(387, 20);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(101, 21);
            this.dtpStartDate.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl5);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl6);
            this.ultraTabControl1.Location = new System.Drawing.Point(9, 75);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(479, 106);
            this.ultraTabControl1.TabIndex = 0;
            this.ultraTabControl1.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.LeftTop;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "tab1";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "tab2";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "tab3";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "tab4";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "tab5";
            ultraTab6.TabPage = this.ultraTabPageControl6;
            ultraTab6.Text = "tab6";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(453, 102);
            // 
            // cbEndDate
            // 
            this.cbEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance2_.BackColor = System.Drawing.Color.Transparent;
            this.cbEndDate.Appearance = appearance2_;
            this.cbEndDate.AutoSize = true;
            this.cbEndDate.BackColor = System.Drawing.Color.Transparent;
            this.cbEndDate.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbEndDate.Location = new System.Drawing.Point(271, 52);
            this.cbEndDate.Name = "cbEndDate";
            this.cbEndDate.Size = new System.Drawing.Size(110, 17);
            this.cbEndDate.TabIndex = 1;
            this.cbEndDate.Text = "Дата окончания:";
            this.cbEndDate.CheckedChanged += new System.EventHandler(this.cbEndTime_CheckedChanged);
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cbType.Location = new System.Drawing.Point(9, 49);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(178, 21);
            this.cbType.TabIndex = 0;
            this.cbType.SelectionChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel6.Appearance = appearance7;
            this.ultraLabel6.AutoSize = true;
            this.ultraLabel6.Location = new System.Drawing.Point(306, 25);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(75, 14);
            this.ultraLabel6.TabIndex = 1;
            this.ultraLabel6.Text = "Дата начала:";
            // 
            // tbJobName
            // 
            this.tbJobName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbJobName.Location = new System.Drawing.Point(104, 22);
            this.tbJobName.Name = "tbJobName";
            this.tbJobName.Size = new System.Drawing.Size(407, 21);
            this.tbJobName.TabIndex = 0;
            // 
            // cbDatabase
            // 
            this.cbDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDatabase.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cbDatabase.Location = new System.Drawing.Point(104, 117);
            this.cbDatabase.Name = "cbDatabase";
            this.cbDatabase.Size = new System.Drawing.Size(243, 21);
            this.cbDatabase.TabIndex = 1;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraButton2);
            this.ksPanel1.Controls.Add(this.btOk);
            this.ksPanel1.Controls.Add(this.cbEnabled);
            this.ksPanel1.Controls.Add(this.cbDatabase);
            this.ksPanel1.Controls.Add(this.tbJobName);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(523, 521);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraButton2
            // 
            this.ultraButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton2.Location = new System.Drawing.Point(436, 486);
            this.ultraButton2.Name = "ultraButton2";
            this.ultraButton2.Size = new System.Drawing.Size(75, 23);
            this.ultraButton2.TabIndex = 4;
            this.ultraButton2.Text = "Отмена";
            this.ultraButton2.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOk
            // 
            this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOk.Location = new System.Drawing.Point(354, 486);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 3;
            this.btOk.Text = "Сохранить";
            this.btOk.Click += new System.EventHandler(this.btOK_Click);
            // 
            // cbEnabled
            // 
            this.cbEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance34.BackColor = System.Drawing.Color.Transparent;
            this.cbEnabled.Appearance = appearance34;
            this.cbEnabled.AutoSize = true;
            this.cbEnabled.BackColor = System.Drawing.Color.Transparent;
            this.cbEnabled.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbEnabled.Location = new System.Drawing.Point(12, 463);
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.Size = new System.Drawing.Size(351, 17);
            this.cbEnabled.TabIndex = 2;
            this.cbEnabled.Text = "Разрешено (задание будет выполнятся в назначенное время)";
            // 
            // FormAddEditJob
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 521);
            this.Controls.Add(this.uteCmd);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(531, 514);
            this.Name = "FormAddEditJob";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование задания";
            this.Load += new System.EventHandler(this.FormAddEditJob_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormAddEditJob_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormAddEditJob_HelpRequested);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDaily_Interval)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWeekly_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWeekly_Interval)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthlyRelative_MonthInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMonthlyRelativeInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMonthlyFreqRelativeInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthly_MonthInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthly_Interval)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpOnce_StartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbDailyFrequency)).EndInit();
            this.gbDailyFrequency.ResumeLayout(false);
            this.gbDailyFrequency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDailyFreq_more_subday_type)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDailyFreq_more_subday_interval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDailyFreq_onceTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpEndDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpStartDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbEndDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbJobName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDatabase)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnabled)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor uteCmd;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numDaily_Interval;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_1;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numWeekly_Interval;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbEndDate;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbType;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private System.Windows.Forms.RadioButton rbDailyFreq_more;
        private System.Windows.Forms.RadioButton rbDailyFreq_once;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbJobName;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbDatabase;
        private Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_5;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_6;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_7;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_4;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWeekly_3;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numMonthly_MonthInterval;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numMonthly_Interval;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbMonthlyRelativeInterval;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbMonthlyFreqRelativeInterval;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numMonthlyRelative_MonthInterval;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private System.Windows.Forms.RadioButton rbMonthlyRelative;
        private System.Windows.Forms.RadioButton rbMonthly;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtpOnce_StartTime;
        private Infragistics.Win.Misc.UltraLabel ultraLabel16;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtpStartDate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtpEndDate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtpDailyFreq_onceTime;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numDailyFreq_more_subday_interval;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbDailyFreq_more_subday_type;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtpStartTime;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtpEndTime;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbEnabled;
        private Infragistics.Win.Misc.UltraButton btOk;
        private Infragistics.Win.Misc.UltraButton ultraButton2;
        private Infragistics.Win.Misc.UltraGroupBox gbDailyFrequency;
    }
}
