namespace Allabex.Core.MonoViews.Utils
{
    using System;
    using Allabex.Core.MonoControls;

    partial class ExceptionMessageBoxForm2
    {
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
            this.toolTip = new Allabex.Core.MonoControls.MonoToolTip(this.components);
            this.btnSendByEmail = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnCopyToClipboard = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnSaveToFile = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOpenToNotepad = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnSendICQ = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.label3 = new Allabex.Core.MonoControls.MonoLabel();
            this.lblExeptionMessage = new Allabex.Core.MonoControls.MonoLabel();
            this.txtExeptionMessage = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.pbLineL = new Allabex.Core.MonoControls.MonoPictureBox();
            this.pbError = new Allabex.Core.MonoControls.MonoPictureBox();
            this.panelBottom = new Allabex.Core.MonoControls.MonoPanel();
            this.btnDetails = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksSeparatorLine2 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
            this.lblRecommendations = new Allabex.Core.MonoControls.MonoLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pbLineL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSendByEmail
            // 
            this.btnSendByEmail.BackgroundImageLayout = MonoImageLayout.Center;
            this.btnSendByEmail.Location = new System.Drawing.Point(12, 15);
            this.btnSendByEmail.Name = "btnSendByEmail";
            this.btnSendByEmail.Size = new System.Drawing.Size(24, 23);
            this.btnSendByEmail.TabIndex = 1;
            this.toolTip.SetToolTip(this.btnSendByEmail, "Отправить по e-mail");
            this.btnSendByEmail.Click += new System.EventHandler(this.btnSendByEmail_Click);
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.BackgroundImageLayout = MonoImageLayout.Center;
            this.btnCopyToClipboard.Location = new System.Drawing.Point(42, 15);
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(24, 23);
            this.btnCopyToClipboard.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnCopyToClipboard, "Копировать в буфер обмена");
            this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.BackgroundImageLayout = MonoImageLayout.Center;
            this.btnSaveToFile.Location = new System.Drawing.Point(72, 15);
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(24, 23);
            this.btnSaveToFile.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnSaveToFile, "Сохранить в файл");
            this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // btnOpenToNotepad
            // 
            this.btnOpenToNotepad.BackgroundImageLayout = MonoImageLayout.Center;
            this.btnOpenToNotepad.Location = new System.Drawing.Point(102, 15);
            this.btnOpenToNotepad.Name = "btnOpenToNotepad";
            this.btnOpenToNotepad.Size = new System.Drawing.Size(24, 23);
            this.btnOpenToNotepad.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnOpenToNotepad, "Открыть в блокноте");
            this.btnOpenToNotepad.Visible = false;
            this.btnOpenToNotepad.Click += new System.EventHandler(this.btnOpenToNotepad_Click);
            // 
            // btnSendICQ
            // 
            this.btnSendICQ.BackgroundImageLayout = MonoImageLayout.Center;
            this.btnSendICQ.Location = new System.Drawing.Point(132, 15);
            this.btnSendICQ.Name = "btnSendICQ";
            this.btnSendICQ.Size = new System.Drawing.Size(24, 23);
            this.btnSendICQ.TabIndex = 5;
            this.toolTip.SetToolTip(this.btnSendICQ, "Отправить по ICQ");
            this.btnSendICQ.Visible = false;
            this.btnSendICQ.Click += new System.EventHandler(this.btnSendICQ_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(47, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(189, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = "Дополнительная информация:";
            // 
            // lblExeptionMessage
            // 
            this.lblExeptionMessage.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.lblExeptionMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblExeptionMessage.Location = new System.Drawing.Point(50, 13);
            this.lblExeptionMessage.Name = "lblExeptionMessage";
            this.lblExeptionMessage.Size = new System.Drawing.Size(452, 32);
            this.lblExeptionMessage.TabIndex = 20;
            // 
            // txtExeptionMessage
            // 
            this.txtExeptionMessage.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.txtExeptionMessage.BackColor = System.Drawing.Color.White;
            this.txtExeptionMessage.Location = new System.Drawing.Point(80, 67);
            this.txtExeptionMessage.Multiline = true;
            this.txtExeptionMessage.Name = "txtExeptionMessage";
            this.txtExeptionMessage.ReadOnly = true;
            this.txtExeptionMessage.Size = new System.Drawing.Size(422, 71);
            this.txtExeptionMessage.TabIndex = 1;
            this.txtExeptionMessage.TabStop = false;
            // 
            // pbLineL
            // 
            this.pbLineL.BackColor = System.Drawing.Color.Transparent;
            this.pbLineL.BackgroundImageLayout = MonoImageLayout.Center;
            this.pbLineL.Location = new System.Drawing.Point(50, 63);
            this.pbLineL.Name = "pbLineL";
            this.pbLineL.Size = new System.Drawing.Size(24, 24);
            this.pbLineL.TabIndex = 22;
            this.pbLineL.TabStop = false;
            // 
            // pbError
            // 
            this.pbError.BackgroundImageLayout = MonoImageLayout.Zoom;
            this.pbError.Location = new System.Drawing.Point(12, 12);
            this.pbError.Name = "pbError";
            this.pbError.Size = new System.Drawing.Size(32, 32);
            this.pbError.TabIndex = 17;
            this.pbError.TabStop = false;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Controls.Add(this.btnOpenToNotepad);
            this.panelBottom.Controls.Add(this.btnDetails);
            this.panelBottom.Controls.Add(this.btnSendICQ);
            this.panelBottom.Controls.Add(this.btnSendByEmail);
            this.panelBottom.Controls.Add(this.btnCopyToClipboard);
            this.panelBottom.Controls.Add(this.btnSaveToFile);
            this.panelBottom.Controls.Add(this.btnClose);
            this.panelBottom.Dock = MonoDockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 154);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(514, 50);
            this.panelBottom.TabIndex = 30;
            // 
            // btnDetails
            // 
            this.btnDetails.Location = new System.Drawing.Point(331, 15);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(90, 23);
            this.btnDetails.TabIndex = 6;
            this.btnDetails.Text = "Подробнее...";
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(427, 15);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Закрыть";
            // 
            // ksSeparatorLine2
            // 
            this.ksSeparatorLine2.Location = new System.Drawing.Point(53, 140);
            this.ksSeparatorLine2.Name = "ksSeparatorLine2";
            this.ksSeparatorLine2.Orientation = MonoOrientation.Horizontal;
            this.ksSeparatorLine2.Size = new System.Drawing.Size(449, 2);
            this.ksSeparatorLine2.TabIndex = 33;
            this.ksSeparatorLine2.TabStop = false;
            // 
            // lblRecommendations
            // 
            this.lblRecommendations.Anchor = MonoAnchorStyles.Top;
            this.lblRecommendations.AutoSize = true;
            this.lblRecommendations.BackColor = System.Drawing.Color.Transparent;
            this.lblRecommendations.Location = new System.Drawing.Point(50, 145);
            this.lblRecommendations.Name = "lblRecommendations";
            this.lblRecommendations.Size = new System.Drawing.Size(35, 13);
            this.lblRecommendations.TabIndex = 34;
            this.lblRecommendations.Text = "label1";
            // 
            // ExceptionMessageBoxForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.Size = new System.Drawing.Size(514, 204);
            this.Controls.Add(this.lblRecommendations);
            this.Controls.Add(this.ksSeparatorLine2);
            this.Controls.Add(this.pbLineL);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblExeptionMessage);
            this.Controls.Add(this.pbError);
            this.Controls.Add(this.txtExeptionMessage);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = MonoFormBorderStyle.FixedSingle;
            this.Name = "ExceptionMessageBoxForm2";
            this.Text = "Ошибка !";
            this.Load += new System.EventHandler(this.ExceptionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLineL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #endregion

        private MonoToolTip toolTip;
        private MonoPictureBox pbLineL;
        private MonoLabel label3;
        private MonoLabel lblExeptionMessage;
        private MonoPictureBox pbError;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor txtExeptionMessage;
        private MonoPanel panelBottom;
        private Allabex.Core.MonoControls.Misc.MonoButton btnOpenToNotepad;
        private Allabex.Core.MonoControls.Misc.MonoButton btnDetails;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSendICQ;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSendByEmail;
        private Allabex.Core.MonoControls.Misc.MonoButton btnCopyToClipboard;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSaveToFile;
        private Allabex.Core.MonoControls.Misc.MonoButton btnClose;
        private Allabex.Core.MonoViews.Controls.KSSeparatorLine ksSeparatorLine2;
        private MonoLabel lblRecommendations;
    }
}
