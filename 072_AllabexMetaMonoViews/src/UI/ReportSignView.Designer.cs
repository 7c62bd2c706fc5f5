namespace Allabex.Meta.MonoViews.UI
{
    partial class ReportSignView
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
            this.components = new System.ComponentModel.Container();
            this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.label8 = new Allabex.Core.MonoControls.MonoLabel();
            this.label7 = new Allabex.Core.MonoControls.MonoLabel();
            this.label6 = new Allabex.Core.MonoControls.MonoLabel();
            this.ksDateTimeEditor22 = new Allabex.Meta.MonoViews.KSControls.KSDateTimeEditor2();
            this.ksDateTimeEditor21 = new Allabex.Meta.MonoViews.KSControls.KSDateTimeEditor2();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.lbStatus = new Allabex.Core.MonoControls.MonoLabel();
            this.uteBCorr = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.label5 = new Allabex.Core.MonoControls.MonoLabel();
            this.uteCorr = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.label4 = new Allabex.Core.MonoControls.MonoLabel();
            this.uteFile = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.uteReport = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.uteComment = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.label3 = new Allabex.Core.MonoControls.MonoLabel();
            this.label2 = new Allabex.Core.MonoControls.MonoLabel();
            this.label1 = new Allabex.Core.MonoControls.MonoLabel();
            this.btnSave = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraSplitter1 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitter();
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.label8);
            this.ksPanel2.Controls.Add(this.label7);
            this.ksPanel2.Controls.Add(this.label6);
            this.ksPanel2.Controls.Add(this.ksDateTimeEditor22);
            this.ksPanel2.Controls.Add(this.ksDateTimeEditor21);
            this.ksPanel2.Controls.Add(this.ultraLabel1);
            this.ksPanel2.Controls.Add(this.lbStatus);
            this.ksPanel2.Controls.Add(this.uteBCorr);
            this.ksPanel2.Controls.Add(this.label5);
            this.ksPanel2.Controls.Add(this.uteCorr);
            this.ksPanel2.Controls.Add(this.label4);
            this.ksPanel2.Controls.Add(this.uteFile);
            this.ksPanel2.Controls.Add(this.uteReport);
            this.ksPanel2.Controls.Add(this.uteComment);
            this.ksPanel2.Controls.Add(this.label3);
            this.ksPanel2.Controls.Add(this.label2);
            this.ksPanel2.Controls.Add(this.label1);
            this.ksPanel2.Controls.Add(this.btnSave);
            this.ksPanel2.Controls.Add(this.btnCancel);
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(517, 277);
            this.ksPanel2.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(109, 125);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(19, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "по";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(111, 98);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(13, 13);
            this.label7.TabIndex = 18;
            this.label7.Text = "c";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(12, 98);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "Период:";
            // 
            // ksDateTimeEditor22
            // 
            this.ksDateTimeEditor22.AllowEmpty = false;
            this.ksDateTimeEditor22.AltVisible = false;
            this.ksDateTimeEditor22.ForeColor = System.Drawing.Color.DarkBlue;
            this.ksDateTimeEditor22.DictionaryEnabled = false;
            this.ksDateTimeEditor22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ksDateTimeEditor22.KSControls = null;
            this.ksDateTimeEditor22.LabelControl = null;
            this.ksDateTimeEditor22.Location = new System.Drawing.Point(130, 122);
            this.ksDateTimeEditor22.Name = "ksDateTimeEditor22";
            this.ksDateTimeEditor22.OutcomeInfo = null;
            this.ksDateTimeEditor22.ProfileEnabled = false;
            this.ksDateTimeEditor22.ProfileKey = null;
            this.ksDateTimeEditor22.Schema = null;
            this.ksDateTimeEditor22.Size = new System.Drawing.Size(91, 21);
            this.ksDateTimeEditor22.TabIndex = 16;
            // 
            // ksDateTimeEditor21
            // 
            this.ksDateTimeEditor21.AllowEmpty = false;
            this.ksDateTimeEditor21.AltVisible = false;
            this.ksDateTimeEditor21.ForeColor = System.Drawing.Color.DarkBlue;
            this.ksDateTimeEditor21.DictionaryEnabled = false;
            this.ksDateTimeEditor21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ksDateTimeEditor21.KSControls = null;
            this.ksDateTimeEditor21.LabelControl = null;
            this.ksDateTimeEditor21.Location = new System.Drawing.Point(130, 95);
            this.ksDateTimeEditor21.Name = "ksDateTimeEditor21";
            this.ksDateTimeEditor21.OutcomeInfo = null;
            this.ksDateTimeEditor21.ProfileEnabled = false;
            this.ksDateTimeEditor21.ProfileKey = null;
            this.ksDateTimeEditor21.Schema = null;
            this.ksDateTimeEditor21.Size = new System.Drawing.Size(91, 21);
            this.ksDateTimeEditor21.TabIndex = 15;
            this.ksDateTimeEditor21.Value = new System.DateTime(2013, 9, 19, 10, 15, 48, 0);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraLabel1.Location = new System.Drawing.Point(15, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(490, 26);
            this.ultraLabel1.TabIndex = 13;
            this.ultraLabel1.Text = "Окно для сохранение отчетов на сервис первичных документов";
            // 
            // lbStatus
            // 
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbStatus.Location = new System.Drawing.Point(12, 252);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(111, 13);
            this.lbStatus.TabIndex = 12;
            this.lbStatus.Text = "Архивация файлов...";
            this.lbStatus.Visible = false;
            // 
            // uteBCorr
            // 
            this.uteBCorr.AllowEmpty = false;
            this.uteBCorr.AltVisible = false;
            this.uteBCorr.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteBCorr.DictionaryEnabled = false;
            this.uteBCorr.DictionaryName = null;
            this.uteBCorr.DisableChangeBackColor = false;
            this.uteBCorr.DoNotShowSelectForm = false;
            this.uteBCorr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.uteBCorr.KSControls = null;
            this.uteBCorr.LabelControl = null;
            this.uteBCorr.Location = new System.Drawing.Point(106, 149);
            this.uteBCorr.Name = "uteBCorr";
            this.uteBCorr.OutcomeInfo = null;
            this.uteBCorr.ProfileKey = null;
            this.uteBCorr.RealSelectionStart = 0;
            this.uteBCorr.SaveTextInProfile = false;
            this.uteBCorr.Schema = null;
            this.uteBCorr.Size = new System.Drawing.Size(398, 21);
            this.uteBCorr.TabIndex = 3;
            this.uteBCorr.VisibleFields = null;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.Location = new System.Drawing.Point(12, 153);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Бюджет:";
            // 
            // uteCorr
            // 
            this.uteCorr.AllowEmpty = false;
            this.uteCorr.AltVisible = false;
            this.uteCorr.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteCorr.DictionaryEnabled = false;
            this.uteCorr.DictionaryName = null;
            this.uteCorr.DisableChangeBackColor = false;
            this.uteCorr.DoNotShowSelectForm = false;
            this.uteCorr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.uteCorr.KSControls = null;
            this.uteCorr.LabelControl = null;
            this.uteCorr.Location = new System.Drawing.Point(107, 176);
            this.uteCorr.Name = "uteCorr";
            this.uteCorr.OutcomeInfo = null;
            this.uteCorr.ProfileKey = null;
            this.uteCorr.RealSelectionStart = 0;
            this.uteCorr.SaveTextInProfile = false;
            this.uteCorr.Schema = null;
            this.uteCorr.Size = new System.Drawing.Size(398, 21);
            this.uteCorr.TabIndex = 4;
            this.uteCorr.VisibleFields = null;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(12, 180);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Корреспондент:";
            // 
            // uteFile
            // 
            this.uteFile.AllowEmpty = false;
            this.uteFile.AltVisible = false;
            this.uteFile.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteFile.DictionaryEnabled = false;
            this.uteFile.DictionaryName = null;
            this.uteFile.DisableChangeBackColor = false;
            this.uteFile.DoNotShowSelectForm = false;
            this.uteFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.uteFile.KSControls = null;
            this.uteFile.LabelControl = null;
            this.uteFile.Location = new System.Drawing.Point(107, 41);
            this.uteFile.Name = "uteFile";
            this.uteFile.OutcomeInfo = null;
            this.uteFile.ProfileKey = null;
            this.uteFile.RealSelectionStart = 0;
            this.uteFile.SaveTextInProfile = false;
            this.uteFile.Schema = null;
            this.uteFile.Size = new System.Drawing.Size(398, 21);
            this.uteFile.TabIndex = 1;
            this.uteFile.VisibleFields = null;
            // 
            // uteReport
            // 
            this.uteReport.AllowEmpty = false;
            this.uteReport.AltVisible = false;
            this.uteReport.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteReport.DictionaryEnabled = false;
            this.uteReport.DictionaryName = null;
            this.uteReport.DisableChangeBackColor = false;
            this.uteReport.DoNotShowSelectForm = false;
            this.uteReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.uteReport.KSControls = null;
            this.uteReport.LabelControl = null;
            this.uteReport.Location = new System.Drawing.Point(107, 68);
            this.uteReport.Name = "uteReport";
            this.uteReport.OutcomeInfo = null;
            this.uteReport.ProfileKey = null;
            this.uteReport.RealSelectionStart = 0;
            this.uteReport.SaveTextInProfile = false;
            this.uteReport.Schema = null;
            this.uteReport.Size = new System.Drawing.Size(398, 21);
            this.uteReport.TabIndex = 2;
            this.uteReport.VisibleFields = null;
            // 
            // uteComment
            // 
            this.uteComment.AllowEmpty = false;
            this.uteComment.AltVisible = false;
            this.uteComment.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteComment.DictionaryEnabled = false;
            this.uteComment.DictionaryName = null;
            this.uteComment.DisableChangeBackColor = false;
            this.uteComment.DoNotShowSelectForm = false;
            this.uteComment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.uteComment.KSControls = null;
            this.uteComment.LabelControl = null;
            this.uteComment.Location = new System.Drawing.Point(107, 203);
            this.uteComment.Multiline = true;
            this.uteComment.Name = "uteComment";
            this.uteComment.OutcomeInfo = null;
            this.uteComment.ProfileKey = null;
            this.uteComment.RealSelectionStart = 0;
            this.uteComment.SaveTextInProfile = false;
            this.uteComment.Schema = null;
            this.uteComment.Size = new System.Drawing.Size(398, 33);
            this.uteComment.TabIndex = 5;
            this.uteComment.VisibleFields = null;
            this.uteComment.ValueChanged += new System.EventHandler(this.uteComment_ValueChanged);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(12, 206);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Комментарий:";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(12, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Отчет:";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(12, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Файл:";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnSave.Location = new System.Drawing.Point(429, 242);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Сохранить";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(348, 242);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.BackColor = System.Drawing.SystemColors.Control;
            this.ultraSplitter1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
            this.ultraSplitter1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraSplitter1.Location = new System.Drawing.Point(0, 271);
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.Size = new System.Drawing.Size(517, 6);
            this.ultraSplitter1.TabIndex = 14;
            // 
            // ReportSignView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(517, 406);
            this.Controls.Add(this.ultraSplitter1);
            this.Controls.Add(this.ksPanel2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(530, 280);
            this.Name = "ReportSignView";
            this.ShowInTaskbar = false;
            this.Text = "Отчет";
            this.Load += new System.EventHandler(this.ReportSignView_Load);
            this.Controls.SetChildIndex(this.ksPanel2, 0);
            this.Controls.SetChildIndex(this.ultraSplitter1, 0);

        }

        #endregion
        
        
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel2;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSave;
        private Allabex.Core.MonoControls.Misc.MonoButton btnCancel;
        private Allabex.Core.MonoControls.MonoLabel label3;
        private Allabex.Core.MonoControls.MonoLabel label2;
        private Allabex.Core.MonoControls.MonoLabel label1;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 uteComment;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 uteFile;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 uteReport;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 uteBCorr;
        private Allabex.Core.MonoControls.MonoLabel label5;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 uteCorr;
        private Allabex.Core.MonoControls.MonoLabel label4;
        private Allabex.Core.MonoControls.MonoLabel lbStatus;
        private Allabex.Core.MonoControls.SplitContainer.MonoSplitter ultraSplitter1;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        private Allabex.Core.MonoControls.MonoLabel label8;
        private Allabex.Core.MonoControls.MonoLabel label7;
        private Allabex.Core.MonoControls.MonoLabel label6;
        private Allabex.Meta.MonoViews.KSControls.KSDateTimeEditor2 ksDateTimeEditor22;
        private Allabex.Meta.MonoViews.KSControls.KSDateTimeEditor2 ksDateTimeEditor21;
    }
}
