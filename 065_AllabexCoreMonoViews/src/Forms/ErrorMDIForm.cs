/*
 * Shows an exception as a form nested in a host container's frame. Show stores the exception and
 * its parameters, then fills in the caption, icon, message and optional recommendations from
 * ExceptionInfo. It then shrinks the message editor to the measured text height and calls the
 * parameterless Show. The four action buttons pass the stored Error and Parameters to
 * ExceptionMsgBox static helpers. HostContainer must be set before Show, because Show reads its
 * ParentFrame title.
 */
using System;
using Allabex.Core.Exceptions;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Abstract.BaseControls;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Core.MonoViews.Forms
{
	public class ErrorMDIForm : NestedForm
	{
		private Exception error;
		private ExceptionMsgBoxParams parameters;
		private IHostContainer hostContainer;
		private KSPanel ksPanel1;
		private KSSeparatorLine ksSeparatorLine1;
		private MonoLabel errorCaption;
		private MonoPictureBox errorIcon;
		private MonoTextEditor exceptionMessage;
		private MonoButton btnClose;
		private MonoButton btnSaveToFile;
		private MonoButton btnCopyToClipboard;
		private MonoButton btnSendByEmail;
		private KSSeparatorLine ksSeparatorLine2;
		private MonoButton btnDetails;
		private MonoLabel lblRecommendations;
		private MonoToolTipManager ultraToolTipManager1;
		private RoundedGroupBox messageWindow;

		public ErrorMDIForm()
		{
			InitializeComponent();
			// The Details button is wired to the open-in-Notepad handler.
			btnDetails.Click += btnOpenToNotepad_Click;
			btnSendByEmail.Click += btnSendByEmail_Click;
			btnCopyToClipboard.Click += btnCopyToClipboard_Click;
			btnSaveToFile.Click += btnSaveToFile_Click;

			lblRecommendations.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
		}

		protected override IMonoFrame HostFrame
		{
			// The explicit cast throws if the parent frame is not an IMonoFrame.
			get { return (HostContainer == null) ? null : (IMonoFrame)HostContainer.ParentFrame; }
		}

		public Exception Error
		{
			get { return error; }
			private set { error = value; }
		}

		public ExceptionMsgBoxParams Parameters
		{
			get { return parameters; }
			private set { parameters = value; }
		}

		public IHostContainer HostContainer
		{
			get { return hostContainer; }
			set { hostContainer = value; }
		}

		public void Show(Exception ex, ExceptionMsgBoxParams parameters)
		{
			Error = ex;
			Parameters = parameters;

			// Throws if HostContainer was not assigned before this call.
			Text = HostContainer.ParentFrame.FrameInfo.Text;
			exceptionMessage.Text = ex.Message;
			var exceptionInfo = ExceptionInfo.GetExceptionInfo(ex);
			if (exceptionInfo.HasRecommendations)
			{
				ksSeparatorLine1.Visible = true;
				lblRecommendations.Visible = true;
				lblRecommendations.Text = exceptionInfo.Recommendations;
				// Grows the window by the label height plus a 20-pixel gap so the recommendations
				// fit below the message.
				messageWindow.Height += (lblRecommendations.Height + 20);
			}
			else
			{
				ksSeparatorLine1.Visible = false;
				lblRecommendations.Visible = false;
			}

			if (exceptionInfo.TreatAsWarning)
			{
				errorIcon.Image = ResourceProvider.ResourceProvider.LoadImage("warning32");
				errorCaption.Text = "Внимание";
			}
			else
			{
				errorIcon.Image = ResourceProvider.ResourceProvider.LoadImage("error2X32");
				errorCaption.Text = "Ошибка";
			}
			System.Drawing.SizeF s;
			using (var g = exceptionMessage.CreateGraphics())
			{
				// Converts the measured size to 96-DPI units to match the control sizes. For
				// example, at 120 DPI the factor is 0.8, so a measured width of 1000 becomes 800.
				s = g.MeasureString(exceptionMessage.Text, exceptionMessage.Font);
				s.Width *= 96 / g.DpiX;
				s.Height *= 96 / g.DpiY;
			}

			// Estimates the wrapped line count. An 800-wide text in the 437-wide editor gives
			// (int)1.83 + 1 = 2 lines.
			int s_width = (int)(s.Width / exceptionMessage.Width) + 1;
			// Adds two font heights per line on top of the measured height. With 13 measured, 2
			// lines and 8.25 points: 13 + 2*8.25*2 = 46.
			int s_height = (int)(s.Height + s_width * exceptionMessage.Font.SizeInPoints * 2f);

			// Only shrinks, so text taller than the editor keeps the designer height. The
			// separator and recommendations move up by the same amount, and the window shrinks by
			// it too.
			if (exceptionMessage.Height > s_height)
			{
				int pu = exceptionMessage.Height - s_height;

				ksSeparatorLine1.Top -= pu;
				lblRecommendations.Top -= pu;
				messageWindow.Height -= pu;
				exceptionMessage.Height = s_height;
			}

			var monoHostContainer = HostContainer as MonoHostContainer;
			if (monoHostContainer != null)
			{
				// Nesting happens only for MonoHostContainer hosts; other hosts show the form
				// unnested.
				FormUtils.MakeFormNested(this, monoHostContainer);
			}


			Show();
		}

		private void btnSendByEmail_Click(object sender, EventArgs e)
		{
			// Moves focus to Close before the action, so Close holds focus afterwards.
			btnClose.Focus();
			ExceptionMsgBox.SendByEmail(null, Error, Parameters);
		}

		private void btnCopyToClipboard_Click(object sender, EventArgs e)
		{
			btnClose.Focus();
			ExceptionMsgBox.CopyToClipboard(null, Error, Parameters);
		}

		private void btnSaveToFile_Click(object sender, EventArgs e)
		{
			btnClose.Focus();
			ExceptionMsgBox.SaveToFile(null, Error, Parameters);
		}

		private void btnOpenToNotepad_Click(object sender, EventArgs e)
		{
			btnClose.Focus();
			ExceptionMsgBox.OpenToNotepad(null, Error, Parameters);
		}


		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on explicit disposal, not from the finalizer
			// path.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Allabex.Core.MonoControls.MonoToolTipInfo ultraToolTipInfo1 = new Allabex.Core.MonoControls.MonoToolTipInfo("Сохранить в файл", Allabex.Core.MonoControls.MonoToolTipImage.Default, null, Allabex.Core.MonoControls.MonoDefaultableBoolean.Default);
			Allabex.Core.MonoControls.MonoToolTipInfo ultraToolTipInfo2 = new Allabex.Core.MonoControls.MonoToolTipInfo("Копировать в буфер обмена", Allabex.Core.MonoControls.MonoToolTipImage.Default, null, Allabex.Core.MonoControls.MonoDefaultableBoolean.Default);
			Allabex.Core.MonoControls.MonoToolTipInfo ultraToolTipInfo3 = new Allabex.Core.MonoControls.MonoToolTipInfo("Отправить по e-mail", Allabex.Core.MonoControls.MonoToolTipImage.Default, null, Allabex.Core.MonoControls.MonoDefaultableBoolean.Default);
			MonoAppearance appearance1 = new MonoAppearance();
			MonoAppearance monoGtkTextEditorAppearance1 = new MonoAppearance();
			MonoAppearance appearance2 = new MonoAppearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorMDIForm));
			this.ksPanel1 = new KSPanel();
			this.messageWindow = new Abstract.BaseControls.RoundedGroupBox();
			this.lblRecommendations = new MonoLabel();
			this.btnClose = new MonoButton();
			this.btnSaveToFile = new MonoButton();
			this.btnCopyToClipboard = new MonoButton();
			this.btnSendByEmail = new MonoButton();
			this.ksSeparatorLine2 = new KSSeparatorLine();
			this.btnDetails = new MonoButton();
			this.exceptionMessage = new MonoTextEditor();
			this.errorIcon = new MonoPictureBox();
			this.errorCaption = new MonoLabel();
			this.ksSeparatorLine1 = new KSSeparatorLine();
			this.ultraToolTipManager1 = new MonoToolTipManager();
			this.ksPanel1.SuspendLayout();
			this.messageWindow.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.exceptionMessage)).BeginInit();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.BackColor = System.Drawing.Color.White;
			this.ksPanel1.Controls.Add(this.messageWindow);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(1002, 524);
			this.ksPanel1.TabIndex = 0;
			// 
			// messageWindow
			// 
			this.messageWindow.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.None;
			this.messageWindow.BackgroundColorGradient = System.Drawing.Color.WhiteSmoke;
			this.messageWindow.CaptionHeight = 0;
			this.messageWindow.Controls.Add(this.lblRecommendations);
			this.messageWindow.Controls.Add(this.btnClose);
			this.messageWindow.Controls.Add(this.btnSaveToFile);
			this.messageWindow.Controls.Add(this.btnCopyToClipboard);
			this.messageWindow.Controls.Add(this.btnSendByEmail);
			this.messageWindow.Controls.Add(this.ksSeparatorLine2);
			this.messageWindow.Controls.Add(this.btnDetails);
			this.messageWindow.Controls.Add(this.exceptionMessage);
			this.messageWindow.Controls.Add(this.errorIcon);
			this.messageWindow.Controls.Add(this.errorCaption);
			this.messageWindow.Controls.Add(this.ksSeparatorLine1);
			this.messageWindow.Location = new System.Drawing.Point(244, 93);
			this.messageWindow.Name = "messageWindow";
			this.messageWindow.Size = new System.Drawing.Size(516, 183);
			this.messageWindow.TabIndex = 3;
			this.messageWindow.Text = "roundedGroupBox1";
			// 
			// lblRecommendations
			// 
			this.lblRecommendations.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top;
			this.lblRecommendations.AutoSize = true;
			this.lblRecommendations.BackColor = System.Drawing.Color.Transparent;
			this.lblRecommendations.Location = new System.Drawing.Point(59, 143);
			this.lblRecommendations.Name = "lblRecommendations";
			this.lblRecommendations.Size = new System.Drawing.Size(35, 13);
			this.lblRecommendations.TabIndex = 15;
			this.lblRecommendations.Text = "label1";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
			this.btnClose.DialogResult = MonoDialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(424, 146);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 14;
			this.btnClose.Text = "Закрыть";
			// 
			// btnSaveToFile
			// 
			this.btnSaveToFile.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
			this.btnSaveToFile.Location = new System.Drawing.Point(76, 145);
			this.btnSaveToFile.Name = "btnSaveToFile";
			this.btnSaveToFile.Size = new System.Drawing.Size(24, 24);
			this.btnSaveToFile.TabIndex = 1;
			ultraToolTipInfo1.ToolTipText = "Сохранить в файл";
			this.ultraToolTipManager1.SetUltraToolTip(this.btnSaveToFile, ultraToolTipInfo1);
			// 
			// btnCopyToClipboard
			// 
			this.btnCopyToClipboard.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
			this.btnCopyToClipboard.ButtonStyle = MonoUIElementButtonStyle.FlatBorderless;
			this.btnCopyToClipboard.Location = new System.Drawing.Point(46, 145);
			this.btnCopyToClipboard.Name = "btnCopyToClipboard";
			this.btnCopyToClipboard.Size = new System.Drawing.Size(24, 24);
			this.btnCopyToClipboard.TabIndex = 2;
			ultraToolTipInfo2.ToolTipText = "Копировать в буфер обмена";
			this.ultraToolTipManager1.SetUltraToolTip(this.btnCopyToClipboard, ultraToolTipInfo2);
			// 
			// btnSendByEmail
			// 
			this.btnSendByEmail.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
			this.btnSendByEmail.ButtonStyle = MonoUIElementButtonStyle.FlatBorderless;
			this.btnSendByEmail.Location = new System.Drawing.Point(15, 145);
			this.btnSendByEmail.Name = "btnSendByEmail";
			this.btnSendByEmail.Size = new System.Drawing.Size(24, 24);
			this.btnSendByEmail.TabIndex = 3;
			ultraToolTipInfo3.ToolTipText = "Отправить по e-mail";
			this.ultraToolTipManager1.SetUltraToolTip(this.btnSendByEmail, ultraToolTipInfo3);
			// 
			// ksSeparatorLine2
			// 
			this.ksSeparatorLine2.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
			this.ksSeparatorLine2.Location = new System.Drawing.Point(15, 138);
			this.ksSeparatorLine2.Name = "ksSeparatorLine2";
			this.ksSeparatorLine2.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
			this.ksSeparatorLine2.Size = new System.Drawing.Size(485, 2);
			this.ksSeparatorLine2.TabIndex = 13;
			this.ksSeparatorLine2.TabStop = false;
			// 
			// btnDetails
			// 
			this.btnDetails.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom;
			this.btnDetails.Location = new System.Drawing.Point(330, 146);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(88, 23);
			this.btnDetails.TabIndex = 4;
			this.btnDetails.Text = "Подробнее...";
			// 
			// exceptionMessage
			// 
			monoGtkTextEditorAppearance1.BackColor = System.Drawing.Color.Transparent;
			monoGtkTextEditorAppearance1.BorderColor = System.Drawing.Color.Transparent;
			this.exceptionMessage.Appearance = monoGtkTextEditorAppearance1;
			this.exceptionMessage.BackColor = System.Drawing.Color.Transparent;
			this.exceptionMessage.Location = new System.Drawing.Point(62, 51);
			this.exceptionMessage.Multiline = true;
			this.exceptionMessage.Name = "exceptionMessage";
			this.exceptionMessage.ReadOnly = true;
			this.exceptionMessage.Size = new System.Drawing.Size(437, 80);
			this.exceptionMessage.TabIndex = 9;
			// 
			// errorIcon
			// 
			appearance1.BackColor = System.Drawing.Color.Transparent;
			appearance1.BackColor2 = System.Drawing.Color.Transparent;
			appearance1.BorderColor = System.Drawing.Color.Transparent;
			this.errorIcon.BackColor = System.Drawing.Color.Transparent;
			this.errorIcon.Location = new System.Drawing.Point(17, 19);
			this.errorIcon.Name = "errorIcon";
			this.errorIcon.Size = new System.Drawing.Size(32, 32);
			this.errorIcon.TabIndex = 8;
			// 
			// errorCaption
			// 
			appearance2.BackColor = System.Drawing.Color.Transparent;
			this.errorCaption.Appearance = appearance2;
			this.errorCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.errorCaption.Location = new System.Drawing.Point(62, 22);
			this.errorCaption.Name = "errorCaption";
			this.errorCaption.Size = new System.Drawing.Size(100, 23);
			this.errorCaption.TabIndex = 7;
			this.errorCaption.Text = "Ошибка";
			// 
			// ksSeparatorLine1
			// 
			this.ksSeparatorLine1.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top;
			this.ksSeparatorLine1.Location = new System.Drawing.Point(62, 137);
			this.ksSeparatorLine1.Name = "ksSeparatorLine1";
			this.ksSeparatorLine1.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
			this.ksSeparatorLine1.Size = new System.Drawing.Size(435, 2);
			this.ksSeparatorLine1.TabIndex = 6;
			this.ksSeparatorLine1.TabStop = false;
			// 
			// ErrorMDIForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Stretch;
			this.CancelButton = this.btnClose;
			this.Size = new System.Drawing.Size(1002, 524);
			this.Controls.Add(this.ksPanel1);
			this.Name = "ErrorMDIForm";
			this.Text = "ErrorMDIForm";
			this.ksPanel1.ResumeLayout(false);
			this.messageWindow.ResumeLayout(false);
			this.messageWindow.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.exceptionMessage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
