namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
    partial class TaskSchedulerEventDetailViewUI
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Код, автоматически созданный при проектировании форм Windows

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.udteDate = new Allabex.Core.MonoControls.MonoGtkEditors.MonoDateTimeEditor();
            this.uteAction = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uteTask = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uteResult = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel4 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.udteDate);
            this.ksPanel1.Controls.Add(this.uteAction);
            this.ksPanel1.Controls.Add(this.uteTask);
            this.ksPanel1.Controls.Add(this.uteResult);
            this.ksPanel1.Controls.Add(this.ultraLabel4);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(402, 224);
            this.ksPanel1.TabIndex = 0;
            // 
            // udteDate
            // 
            this.udteDate.DropDownButtonDisplayStyle = Allabex.Core.MonoControls.MonoButtonDisplayStyle.Never;
            this.udteDate.Location = new System.Drawing.Point(100, 37);
            this.udteDate.MaskInput = "{date} {longtime}";
            this.udteDate.Name = "udteDate";
            this.udteDate.PromptChar = ' ';
            this.udteDate.ReadOnly = true;
            this.udteDate.Size = new System.Drawing.Size(131, 21);
            this.udteDate.TabIndex = 13;
            // 
            // uteAction
            // 
            this.uteAction.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.uteAction.Location = new System.Drawing.Point(100, 66);
            this.uteAction.Name = "uteAction";
            this.uteAction.ReadOnly = true;
            this.uteAction.Size = new System.Drawing.Size(290, 21);
            this.uteAction.TabIndex = 14;
            // 
            // uteTask
            // 
            this.uteTask.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.uteTask.Location = new System.Drawing.Point(100, 8);
            this.uteTask.Name = "uteTask";
            this.uteTask.ReadOnly = true;
            this.uteTask.Size = new System.Drawing.Size(290, 21);
            this.uteTask.TabIndex = 12;
            // 
            // uteResult
            // 
            this.uteResult.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.uteResult.Location = new System.Drawing.Point(12, 117);
            this.uteResult.Multiline = true;
            this.uteResult.Name = "uteResult";
            this.uteResult.ReadOnly = true;
            this.uteResult.Size = new System.Drawing.Size(378, 95);
            this.uteResult.TabIndex = 15;
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(12, 99);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel4.TabIndex = 11;
            this.ultraLabel4.Text = "Результат:";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(12, 70);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(87, 23);
            this.ultraLabel3.TabIndex = 10;
            this.ultraLabel3.Text = "Действие:";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(12, 41);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(87, 23);
            this.ultraLabel2.TabIndex = 9;
            this.ultraLabel2.Text = "Дата и время:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(87, 23);
            this.ultraLabel1.TabIndex = 8;
            this.ultraLabel1.Text = "Задача:";
            // 
            // TaskSchedulerEventDetailViewUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(402, 224);
            this.Controls.Add(this.ksPanel1);
            this.MinimumSize = new System.Drawing.Size(410, 258);
            this.Name = "TaskSchedulerEventDetailViewUI";
            this.ShowInTaskbar = true;
            this.Text = "Детализация события";

        }

        #endregion

        private MonoViews.Controls.KSPanel ksPanel1;
        private MonoControls.MonoGtkEditors.MonoDateTimeEditor udteDate;
        private MonoControls.MonoGtkEditors.MonoTextEditor uteAction;
        private MonoControls.MonoGtkEditors.MonoTextEditor uteTask;
        private MonoControls.MonoGtkEditors.MonoTextEditor uteResult;
        private MonoControls.MonoLabel ultraLabel4;
        private MonoControls.MonoLabel ultraLabel3;
        private MonoControls.MonoLabel ultraLabel2;
        private MonoControls.MonoLabel ultraLabel1;
    }
}
