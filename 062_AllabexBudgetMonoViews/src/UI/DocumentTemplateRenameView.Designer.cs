namespace Allabex.Budget.MonoViews.UI
{
    
    
    public partial class DocumentTemplateRenameView
    {
        
        private System.ComponentModel.IContainer components = null;

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.Misc.MonoButton utbOK;
        private Allabex.Core.MonoControls.Misc.MonoButton utbClose;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteTemplateName;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel1;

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
            this.utbOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.utbClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.uteTemplateName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.utbOK);
            this.ksPanel1.Controls.Add(this.utbClose);
            this.ksPanel1.Controls.Add(this.uteTemplateName);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(392, 94);
            this.ksPanel1.TabIndex = 1;
            // 
            // utbOK
            // 
            this.utbOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.utbOK.Location = new System.Drawing.Point(224, 59);
            this.utbOK.Name = "utbOK";
            this.utbOK.Size = new System.Drawing.Size(75, 23);
            this.utbOK.TabIndex = 14;
            this.utbOK.Text = "ОК";
            this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
            // 
            // utbClose
            // 
            this.utbClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.utbClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.utbClose.Location = new System.Drawing.Point(305, 59);
            this.utbClose.Name = "utbClose";
            this.utbClose.Size = new System.Drawing.Size(75, 23);
            this.utbClose.TabIndex = 15;
            this.utbClose.Text = "Отмена";
            // 
            // uteTemplateName
            // 
            this.uteTemplateName.Location = new System.Drawing.Point(12, 28);
            this.uteTemplateName.MaxLength = 128;
            this.uteTemplateName.Name = "uteTemplateName";
            this.uteTemplateName.Size = new System.Drawing.Size(368, 21);
            this.uteTemplateName.TabIndex = 13;
            this.uteTemplateName.Text = "ultraTextEditor1";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(259, 23);
            this.ultraLabel1.TabIndex = 12;
            this.ultraLabel1.Text = "Введите название шаблона:";
            // 
            // DocumentTemplateRenameView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Название шаблона";
            this.Size = new System.Drawing.Size(392, 94);
            this.Controls.Add(this.ksPanel1);
            this.Name = "DocumentTemplateRenameView";
            this.ShowInTaskbar = false;
            this.Text = "Название шаблона";
        }
    }
}
