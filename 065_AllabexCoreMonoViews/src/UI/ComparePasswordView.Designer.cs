using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.UI
{
	partial class ComparePasswordView
	{
		private MonoLabel ultraLabel1;
		private MonoTextEditor ultraTextEditor1;
		private MonoButton ultraButton1;
		private MonoButton ultraButton2;
		private KSPanel ksPanel1;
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
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Platform specific code

		private void InitializeComponent()
		{
			ultraLabel1 = new MonoLabel();
			ultraTextEditor1 = new MonoTextEditor();
			ultraButton1 = new MonoButton();
			ultraButton2 = new MonoButton();
			ksPanel1 = new KSPanel();

			((System.ComponentModel.ISupportInitialize)(ultraTextEditor1)).BeginInit();
			ksPanel1.SuspendLayout();
			//
			// ultraLabel1
			//
			ultraLabel1.AutoSize = true;
			ultraLabel1.Location = new System.Drawing.Point(6, 19);
			ultraLabel1.Name = "ultraLabel1";
			ultraLabel1.Size = new System.Drawing.Size(92, 14);
			ultraLabel1.TabIndex = 0;
			ultraLabel1.Text = "Введите пароль:";
			//
			// ultraTextEditor1
			//
			ultraTextEditor1.Location = new System.Drawing.Point(104, 15);
			ultraTextEditor1.Name = "ultraTextEditor1";
			ultraTextEditor1.Size = new System.Drawing.Size(205, 21);
			ultraTextEditor1.TabIndex = 1;
			ultraTextEditor1.KeyPress += new MonoKeyPressEventHandler (this.ultraTextEditor1_KeyPress);
			//
			// ultraButton1
			//
			ultraButton1.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			ultraButton1.Location = new System.Drawing.Point(154, 45);
			ultraButton1.Name = "ultraButton1";
			ultraButton1.Size = new System.Drawing.Size(75, 23);
			ultraButton1.TabIndex = 2;
			ultraButton1.Text = "OK";
			ultraButton1.Click += new System.EventHandler(this.ultraButton1_Click);
			//
			// ultraButton2
			//
			ultraButton2.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			ultraButton2.Location = new System.Drawing.Point(235, 45);
			ultraButton2.Name = "ultraButton2";
			ultraButton2.Size = new System.Drawing.Size(75, 23);
			ultraButton2.TabIndex = 3;
			ultraButton2.Text = "Отмена";
			ultraButton2.Click += new System.EventHandler(this.ultraButton2_Click);
			//
			// ksPanel1
			//
			ksPanel1.AutoScroll = false;
			ksPanel1.Controls.Add(this.ultraTextEditor1);
			ksPanel1.Controls.Add(this.ultraButton2);
			ksPanel1.Controls.Add(this.ultraButton1);
			ksPanel1.Controls.Add(this.ultraLabel1);
			ksPanel1.Dock = MonoDockStyle.Fill;
			ksPanel1.Location = new System.Drawing.Point(0, 0);
			ksPanel1.Name = "ksPanel1";
			ksPanel1.Size = new System.Drawing.Size(322, 80);
			ksPanel1.TabIndex = 4;
			//
			// ComparePasswordView
			//
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Size = new System.Drawing.Size(322, 80);
			Controls.Add(this.ksPanel1);
			FormBorderStyle = MonoFormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ComparePasswordView";
			ShowInTaskbar = false;
			StartPosition = MonoFormStartPosition.CenterScreen;
			this.Text = "Ввод пароля";
			this.Load += new System.EventHandler(this.ComparePasswordView_Load);
			((System.ComponentModel.ISupportInitialize)(ultraTextEditor1)).EndInit();
			ksPanel1.ResumeLayout(false);
			ksPanel1.PerformLayout();
			ResumeLayout(false);
		}

		#endregion
	}
}
