namespace Allabex.Budget.MonoViews.UI
{
    
    
    public partial class DocumentsMonitorTaskView
    {
        
        private System.ComponentModel.IContainer components = null;

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteDocuments;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel2;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel3;
        private Allabex.Core.MonoControls.MonoLinkLabel linkLabel1;
        private Allabex.Core.MonoControls.MonoPictureBox picInformation;
        private Allabex.Core.MonoControls.Misc.MonoGroupBox ultraGroupBox;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet uosShowModalWindow;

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
            this.ultraGroupBox = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            this.uosShowModalWindow = new Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet();
            this.picInformation = new Allabex.Core.MonoControls.MonoPictureBox();
            this.linkLabel1 = new Allabex.Core.MonoControls.MonoLinkLabel();
            this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
            this.uteDocuments = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraGroupBox);
            this.ksPanel1.Controls.Add(this.picInformation);
            this.ksPanel1.Controls.Add(this.linkLabel1);
            this.ksPanel1.Controls.Add(this.ultraLabel3);
            this.ksPanel1.Controls.Add(this.uteDocuments);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(495, 256);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraGroupBox
            // 
            this.ultraGroupBox.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right));
            {
                Allabex.Core.MonoControls.MonoAppearance appearance1 = new Allabex.Core.MonoControls.MonoAppearance();
                appearance1.BackColor = System.Drawing.Color.Transparent;
                this.ultraGroupBox.Appearance = appearance1;
            }
            {
                Allabex.Core.MonoControls.MonoAppearance appearance3 = new Allabex.Core.MonoControls.MonoAppearance();
                appearance3.BackColor = System.Drawing.Color.Transparent;
                this.ultraGroupBox.ContentAreaAppearance = appearance3;
            }
            this.ultraGroupBox.Controls.Add(this.uosShowModalWindow);
            this.ultraGroupBox.Location = new System.Drawing.Point(12, 121);
            this.ultraGroupBox.Name = "ultraGroupBox";
            this.ultraGroupBox.Size = new System.Drawing.Size(471, 76);
            this.ultraGroupBox.TabIndex = 7;
            this.ultraGroupBox.Text = "Сообщать о новых документах:";
            // 
            // uosShowModalWindow
            // 
            {
                Allabex.Core.MonoControls.MonoAppearance appearance4 = new Allabex.Core.MonoControls.MonoAppearance();
                appearance4.BackColor = System.Drawing.Color.Transparent;
                appearance4.BackColorDisabled = System.Drawing.Color.Transparent;
                this.uosShowModalWindow.Appearance = appearance4;
            }
            {
                Allabex.Core.MonoControls.MonoValueListItem valueListItem1 = new Allabex.Core.MonoControls.MonoValueListItem();
                valueListItem1.DataValue = "Default Item";
                valueListItem1.DisplayText = "во всплывающем окне в области уведомлений Windows";
                Allabex.Core.MonoControls.MonoValueListItem valueListItem2 = new Allabex.Core.MonoControls.MonoValueListItem();
                valueListItem2.DataValue = "ValueListItem1";
                valueListItem2.DisplayText = "в модальном окне";
                this.uosShowModalWindow.Items.AddRange(new Allabex.Core.MonoControls.MonoValueListItem[] {
                        valueListItem1,
                        valueListItem2});
            }
            this.uosShowModalWindow.ItemSpacingVertical = 10;
            this.uosShowModalWindow.Location = new System.Drawing.Point(9, 19);
            this.uosShowModalWindow.Name = "uosShowModalWindow";
            this.uosShowModalWindow.Size = new System.Drawing.Size(329, 50);
            this.uosShowModalWindow.TabIndex = 8;

            this.uosShowModalWindow.ValueChanged += new System.EventHandler(this.uosShowModalWindow_ValueChanged);

            // 
            // picInformation
            // 
            this.picInformation.Location = new System.Drawing.Point(12, 12);
            this.picInformation.Name = "picInformation";
            this.picInformation.Size = new System.Drawing.Size(32, 32);
            this.picInformation.TabIndex = 6;
            this.picInformation.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(9, 227);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(61, 13);
            this.linkLabel1.TabIndex = 5;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Настроить";
            this.linkLabel1.Visible = false;
            this.linkLabel1.LinkClicked += new Allabex.Core.MonoControls.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right));

            this.ultraLabel3.Location = new System.Drawing.Point(50, 23);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(433, 27);
            this.ultraLabel3.TabIndex = 4;
            this.ultraLabel3.Text = "Выберите документы для мониторинга и укажите способ уведомления. ";
            // 
            // uteDocuments
            // 
            this.uteDocuments.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right));

            
            {
                Allabex.Core.MonoControls.MonoAppearance appearance2 = new Allabex.Core.MonoControls.MonoAppearance();
                appearance2.TextHAlignAsString = "Left";
                this.uteDocuments.Appearance = appearance2;
            }
            this.uteDocuments.Location = new System.Drawing.Point(12, 83);
            this.uteDocuments.Name = "uteDocuments";
            this.uteDocuments.ReadOnly = true;
            this.uteDocuments.Size = new System.Drawing.Size(471, 21);
            this.uteDocuments.TabIndex = 3;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(12, 63);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(220, 14);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Доступные для мониторинга документы:";
            // 
            // DocumentsMonitorTaskView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "DocumentsMonitorTriggerViewUI";
            this.Size = new System.Drawing.Size(495, 256);
            this.Controls.Add(this.ksPanel1);
            this.Name = "DocumentsMonitorTaskViewUI";
            this.Text = "DocumentsMonitorTriggerViewUI";
        }
    }
}
