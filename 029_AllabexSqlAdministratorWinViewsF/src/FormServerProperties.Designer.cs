namespace Allabex.SqlAdministrator.WinViews.Forms
{
	partial class FormServerProperties
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServerProperties));
			this.uteServerInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ubCancel = new Infragistics.Win.Misc.UltraButton();
			this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
			((System.ComponentModel.ISupportInitialize)(this.uteServerInfo)).BeginInit();
			this.SuspendLayout();
			// 
			// uteServerInfo
			// 
			this.uteServerInfo.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
			this.uteServerInfo.AlwaysInEditMode = true;
			this.uteServerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.uteServerInfo.AutoSize = false;
			this.uteServerInfo.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
			this.uteServerInfo.Location = new System.Drawing.Point(9, 10);
			this.uteServerInfo.Margin = new System.Windows.Forms.Padding(2);
			this.uteServerInfo.Multiline = true;
			this.uteServerInfo.Name = "uteServerInfo";
			this.uteServerInfo.ReadOnly = true;
			this.uteServerInfo.Scrollbars = System.Windows.Forms.ScrollBars.Both;
			this.uteServerInfo.Size = new System.Drawing.Size(367, 262);
			this.uteServerInfo.TabIndex = 0;
			this.uteServerInfo.WordWrap = false;
			// 
			// ubCancel
			// 
			this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
			this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ubCancel.Location = new System.Drawing.Point(301, 286);
			this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
			this.ubCancel.Name = "ubCancel";
			this.ubCancel.Size = new System.Drawing.Size(75, 23);
			this.ubCancel.TabIndex = 4;
			this.ubCancel.Text = "Закрыть";
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(385, 318);
			this.ksPanel1.TabIndex = 1;
			// 
			// FormServerProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ubCancel;
			this.ClientSize = new System.Drawing.Size(385, 318);
			this.Controls.Add(this.ubCancel);
			this.Controls.Add(this.uteServerInfo);
			this.Controls.Add(this.ksPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "FormServerProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Свойства сервера";
			this.Load += new System.EventHandler(this.FormRepairDataBase_Load);
			((System.ComponentModel.ISupportInitialize)(this.uteServerInfo)).EndInit();
			this.ResumeLayout(false);
		}

		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteServerInfo;
		private Infragistics.Win.Misc.UltraButton ubCancel;
		private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
	}
}
