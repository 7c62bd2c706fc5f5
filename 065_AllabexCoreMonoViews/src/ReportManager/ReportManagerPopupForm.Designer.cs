using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Layout;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.ReportManager
{
	partial class ReportManagerPopupForm
	{
		private System.ComponentModel.IContainer components = null;

		private MonoToolTip toolTip;

		private MonoLabel lblMinimize;

		private MonoLabel lblClose;

		private MonoImageList imageListProgress;

		private MonoImageList imageListDataBase;

		private MonoTimer timerAnimateIcon;

		private KSPanel ksPanelMain;

		private KSSeparatorLine ksSeparatorLine4;

		private MonoLinkLabel lblLink;

		private MonoLabel lblTaskId;

		private KSSeparatorLine ksSeparatorLine3;

		private KSSeparatorLine ksSeparatorLine2;

		private KSSeparatorLine ksSeparatorLine1;

		private MonoPictureBox pictIcon;

		private MonoLabel lblTaskProgress;

		private MonoPanel pnlTitle;

		private MonoLabel label1;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				System.ComponentModel.IContainer monoContainer = components;
				if (monoContainer != null)
				{
					monoContainer.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ReportManagerPopupForm));
			this.toolTip = new MonoToolTip(this.components);
			this.lblMinimize = new MonoLabel();
			this.lblClose = new MonoLabel();
			this.imageListProgress = new MonoImageList(this.components);
			this.imageListDataBase = new MonoImageList(this.components);
			this.timerAnimateIcon = new MonoTimer();
			this.ksPanelMain = new KSPanel();
			this.pnlTitle = new MonoPanel();
			this.label1 = new MonoLabel();
			this.ksSeparatorLine4 = new KSSeparatorLine();
			this.lblLink = new MonoLinkLabel();
			this.lblTaskId = new MonoLabel();
			this.ksSeparatorLine3 = new KSSeparatorLine();
			this.ksSeparatorLine2 = new KSSeparatorLine();
			this.ksSeparatorLine1 = new KSSeparatorLine();
			this.pictIcon = new MonoPictureBox();
			this.lblTaskProgress = new MonoLabel();
			this.lblMinimize.AutoSize = true;
			this.lblMinimize.BackColor = System.Drawing.Color.Transparent;
			this.lblMinimize.Cursor = MonoCursors.Hand;
			this.lblMinimize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 204);
			this.lblMinimize.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblMinimize.Location = new System.Drawing.Point(263, 0);
			this.lblMinimize.Name = "lblMinimize";
			this.lblMinimize.Size = new System.Drawing.Size(14, 9);
			this.lblMinimize.TabIndex = 6;
			this.lblMinimize.Text = "▼";
			this.toolTip.SetToolTip(this.lblMinimize, "Скрыть окно");
			this.lblMinimize.MouseLeave += LblCloseMouseLeave;
			this.lblMinimize.Click += LblMinimizeClick;
			this.lblMinimize.MouseEnter += LblCloseMouseEnter;
			this.lblClose.AutoSize = true;
			this.lblClose.BackColor = System.Drawing.Color.Transparent;
			this.lblClose.Cursor = MonoCursors.Hand;
			this.lblClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 204);
			this.lblClose.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblClose.Location = new System.Drawing.Point(281, 1);
			this.lblClose.Name = "lblClose";
			this.lblClose.Size = new System.Drawing.Size(11, 9);
			this.lblClose.TabIndex = 6;
			this.lblClose.Text = "X";
			this.toolTip.SetToolTip(this.lblClose, "Закрыть окно и отменить печать");
			this.lblClose.MouseLeave += LblCloseMouseLeave;
			this.lblClose.Click += LblCloseClick;
			this.lblClose.MouseEnter += LblCloseMouseEnter;
			this.timerAnimateIcon.Interval = 250.0;
			this.timerAnimateIcon.Tick += TimerAnimateIconTick;
			this.ksPanelMain.AutoScroll = false;
			this.ksPanelMain.AutoSizeMode = MonoAutoSizeMode.GrowAndShrink;
			this.ksPanelMain.Controls.Add(this.pnlTitle);
			this.ksPanelMain.Controls.Add(this.ksSeparatorLine4);
			this.ksPanelMain.Controls.Add(this.lblLink);
			this.ksPanelMain.Controls.Add(this.lblTaskId);
			this.ksPanelMain.Controls.Add(this.ksSeparatorLine3);
			this.ksPanelMain.Controls.Add(this.ksSeparatorLine2);
			this.ksPanelMain.Controls.Add(this.ksSeparatorLine1);
			this.ksPanelMain.Controls.Add(this.pictIcon);
			this.ksPanelMain.Controls.Add(this.lblTaskProgress);
			this.ksPanelMain.Dock = MonoDockStyle.Fill;
			this.ksPanelMain.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ksPanelMain.Location = new System.Drawing.Point(0, 0);
			this.ksPanelMain.Name = "ksPanelMain";
			this.ksPanelMain.Size = new System.Drawing.Size(300, 50);
			this.ksPanelMain.TabIndex = 0;
			this.pnlTitle.BackColor = System.Drawing.Color.LightBlue;
			this.pnlTitle.Controls.Add(this.lblMinimize);
			this.pnlTitle.Controls.Add(this.lblClose);
			this.pnlTitle.Controls.Add(this.label1);
			this.pnlTitle.Location = new System.Drawing.Point(2, 2);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(298, 10);
			this.pnlTitle.TabIndex = 6;
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 204);
			this.label1.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.label1.Location = new System.Drawing.Point(3, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 9);
			this.label1.TabIndex = 6;
			this.label1.Text = "ПЕЧАТЬ ДОКУМЕНТА";
			this.label1.MouseClick += PopupFormMouseClick;
			this.ksSeparatorLine4.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.ksSeparatorLine4.Location = new System.Drawing.Point(1, 0);
			this.ksSeparatorLine4.Name = "ksSeparatorLine4";
			this.ksSeparatorLine4.Orientation = MonoOrientation.Horizontal;
			this.ksSeparatorLine4.Size = new System.Drawing.Size(300, 2);
			this.ksSeparatorLine4.TabIndex = 3;
			this.ksSeparatorLine4.TabStop = false;
			this.lblLink.AutoSize = true;
			this.lblLink.Location = new System.Drawing.Point(242, 31);
			this.lblLink.Name = "lblLink";
			this.lblLink.Size = new System.Drawing.Size(51, 13);
			this.lblLink.TabIndex = 5;
			this.lblLink.TabStop = true;
			this.lblLink.Text = "Открыть";
			this.lblLink.Visible = false;
			this.lblLink.LinkClicked += LblLinkLinkClicked;
			this.lblTaskId.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			this.lblTaskId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
			this.lblTaskId.Location = new System.Drawing.Point(38, 15);
			this.lblTaskId.Name = "lblTaskId";
			this.lblTaskId.Size = new System.Drawing.Size(256, 12);
			this.lblTaskId.TabIndex = 0;
			this.lblTaskId.Text = "Заголовок";
			this.lblTaskId.WrapText = false;
			this.ksSeparatorLine3.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right | MonoAnchorStyles.Bottom;
			this.ksSeparatorLine3.Location = new System.Drawing.Point(299, 0);
			this.ksSeparatorLine3.Name = "ksSeparatorLine3";
			this.ksSeparatorLine3.Orientation = MonoOrientation.Vertical;
			this.ksSeparatorLine3.Size = new System.Drawing.Size(2, 50);
			this.ksSeparatorLine3.TabIndex = 3;
			this.ksSeparatorLine3.TabStop = false;
			this.ksSeparatorLine2.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Right | MonoAnchorStyles.Bottom;
			this.ksSeparatorLine2.Location = new System.Drawing.Point(0, 49);
			this.ksSeparatorLine2.Name = "ksSeparatorLine2";
			this.ksSeparatorLine2.Orientation = MonoOrientation.Horizontal;
			this.ksSeparatorLine2.Size = new System.Drawing.Size(300, 2);
			this.ksSeparatorLine2.TabIndex = 3;
			this.ksSeparatorLine2.TabStop = false;
			this.ksSeparatorLine1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Bottom;
			this.ksSeparatorLine1.Location = new System.Drawing.Point(0, 0);
			this.ksSeparatorLine1.Name = "ksSeparatorLine1";
			this.ksSeparatorLine1.Orientation = MonoOrientation.Vertical;
			this.ksSeparatorLine1.Size = new System.Drawing.Size(2, 50);
			this.ksSeparatorLine1.TabIndex = 3;
			this.ksSeparatorLine1.TabStop = false;
			this.pictIcon.BackColor = System.Drawing.Color.Transparent;
			this.pictIcon.BackgroundImageLayout = MonoImageLayout.Center;
			this.pictIcon.Location = new System.Drawing.Point(5, 14);
			this.pictIcon.Name = "pictIcon";
			this.pictIcon.Size = new System.Drawing.Size(32, 32);
			this.pictIcon.SizeMode = MonoPictureBoxSizeMode.StretchImage;
			this.pictIcon.TabIndex = 2;
			this.pictIcon.TabStop = false;
			this.lblTaskProgress.AutoSize = true;
			this.lblTaskProgress.Location = new System.Drawing.Point(38, 31);
			this.lblTaskProgress.Name = "lblTaskProgress";
			this.lblTaskProgress.Size = new System.Drawing.Size(121, 14);
			this.lblTaskProgress.TabIndex = 0;
			this.lblTaskProgress.Text = "Расчёт отчёта... 100%";
			this.lblTaskProgress.WrapText = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			base.Size = new System.Drawing.Size(300, 50);
			base.Controls.Add(this.ksPanelMain);
			this.DoubleBuffered = true;
			base.FormBorderStyle = MonoFormBorderStyle.None;
			base.Location = new System.Drawing.Point(3000, 3000);
			this.MaximumSize = new System.Drawing.Size(300, 60);
			this.MinimumSize = new System.Drawing.Size(200, 45);
			base.Name = "ReportManagerPopupForm";
			base.ShowInTaskbar = false;
			this.Text = "ReportManagerPopupForm";
			base.TopMost = true;
			base.SizeChanged += ReportManagerPopupFormSizeChanged;
		}
	}
}
