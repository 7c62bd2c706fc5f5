namespace Allabex.Budget.MonoViews.UI {

    public partial class PortalNotifySettingsView : global::Allabex.Core.MonoViews.UI.Abstract.NestedFormView, Allabex.Budget.Views.IPortalNotifySettingsView {

        private global::Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private global::Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor utePortalAddress;
        private global::Allabex.Core.MonoControls.MonoLabel ultraLabel1;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.ksPanel1 = new global::Allabex.Core.MonoViews.Controls.KSPanel();
            this.utePortalAddress = new global::Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel1 = new global::Allabex.Core.MonoControls.MonoLabel();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utePortalAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.utePortalAddress);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = global::Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(384, 162);
            this.ksPanel1.TabIndex = 0;
            // 
            // utePortalAddress
            // 
            this.utePortalAddress.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Top | global::Allabex.Core.MonoControls.MonoAnchorStyles.Left | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.utePortalAddress.Location = new System.Drawing.Point(12, 43);
            this.utePortalAddress.Name = "utePortalAddress";
            this.utePortalAddress.Size = new System.Drawing.Size(360, 21);
            this.utePortalAddress.TabIndex = 1;
            this.utePortalAddress.Text = "ultraTextEditor1";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Top | global::Allabex.Core.MonoControls.MonoAnchorStyles.Left | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.ultraLabel1.Location = new System.Drawing.Point(11, 17);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(361, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Адрес портала для уведомления:";
            // 
            // PortalNotifySettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(384, 162);
            this.Controls.Add(this.ksPanel1);
            this.Name = "PortalNotifySettingsView";
            this.Text = "PortalNotifySettingsView";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utePortalAddress)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
