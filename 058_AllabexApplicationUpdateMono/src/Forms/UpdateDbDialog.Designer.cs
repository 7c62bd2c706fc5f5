using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
    using Core = global::Allabex.Core;
    partial class UpdateDbDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDbDialog));
            this.chbUpdateDb = new MonoCheckEditor();
            this.chbUpdateClient = new MonoCheckEditor();
            this.label1 = new Core.MonoControls.MonoLabel();
            this.btnCancel = new Core.MonoControls.Misc.MonoButton();
            this.btnOK = new Core.MonoControls.Misc.MonoButton();
            this.groupBox1 = new Core.MonoControls.Misc.MonoGroupBox();
            this.lblDbInfo = new Core.MonoControls.MonoLabel();
            this.lblDbVerInfo = new Core.MonoControls.MonoLabel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbUpdateDb
            // 
            this.chbUpdateDb.Checked = true;
            this.chbUpdateDb.CheckState = Core.MonoControls.CheckState.Checked;
            this.chbUpdateDb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.chbUpdateDb.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.chbUpdateDb.Location = new System.Drawing.Point(18, 12);
            this.chbUpdateDb.Name = "chbUpdateDb";
            this.chbUpdateDb.Size = new System.Drawing.Size(260, 27);
            this.chbUpdateDb.TabIndex = 0;
            this.chbUpdateDb.Text = "Обновить базу данных";
            // 
            // chbUpdateClient
            // 
            this.chbUpdateClient.Checked = true;
            this.chbUpdateClient.CheckState = Core.MonoControls.CheckState.Checked;
            this.chbUpdateClient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.chbUpdateClient.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.chbUpdateClient.Location = new System.Drawing.Point(18, 39);
            this.chbUpdateClient.Name = "chbUpdateClient";
            this.chbUpdateClient.Size = new System.Drawing.Size(260, 27);
            this.chbUpdateClient.TabIndex = 1;
            this.chbUpdateClient.Text = "Обновить клиентскую часть";
            // 
            // label1
            // 
            this.label1.Anchor = Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Left | Core.MonoControls.MonoAnchorStyles.Right;
            this.label1.BorderStyle = (Core.MonoControls.MonoUIElementBorderStyle)Core.MonoControls.MonoBorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(-4, 129);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(322, 2);
            this.label1.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(231, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((Core.MonoControls.MonoAnchorStyles)((Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(150, 142);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((Core.MonoControls.MonoAnchorStyles)((((Core.MonoControls.MonoAnchorStyles.Top | Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Core.MonoControls.MonoAnchorStyles.Left) 
            | Core.MonoControls.MonoAnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chbUpdateDb);
            this.groupBox1.Controls.Add(this.chbUpdateClient);
            this.groupBox1.Location = new System.Drawing.Point(12, 47);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(294, 71);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            // 
            // lblDbInfo
            // 
            this.lblDbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblDbInfo.Location = new System.Drawing.Point(12, 9);
            this.lblDbInfo.Name = "lblDbInfo";
            this.lblDbInfo.Size = new System.Drawing.Size(294, 17);
            this.lblDbInfo.TabIndex = 16;
            this.lblDbInfo.Text = "БД: {0}";
            // 
            // lblDbVerInfo
            // 
            this.lblDbVerInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblDbVerInfo.Location = new System.Drawing.Point(12, 32);
            this.lblDbVerInfo.Name = "lblDbVerInfo";
            this.lblDbVerInfo.Size = new System.Drawing.Size(294, 16);
            this.lblDbVerInfo.TabIndex = 17;
            this.lblDbVerInfo.Text = "Версия: {0}";
            // 
            // UpdateDbDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(318, 177);
            this.Controls.Add(this.lblDbVerInfo);
            this.Controls.Add(this.lblDbInfo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = Core.MonoControls.MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDbDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = Core.MonoControls.MonoFormStartPosition.CenterParent;
            this.Text = "Выберите действие";
            this.Load += new System.EventHandler(this.UpdateDbDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private MonoCheckEditor chbUpdateDb;
        private MonoCheckEditor chbUpdateClient;
        private Core.MonoControls.MonoLabel label1;
        private Core.MonoControls.Misc.MonoButton btnCancel;
        private Core.MonoControls.Misc.MonoButton btnOK;
        private Core.MonoControls.Misc.MonoGroupBox groupBox1;
        private Core.MonoControls.MonoLabel lblDbInfo;
        private Core.MonoControls.MonoLabel lblDbVerInfo;
    }
}
