using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Allabex.Core.WinViews.Controls;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    partial class FormCreateBase
    {
        /// <summary>
        /// Требуемая переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Вызывает обязательный метод Dispose, чтобы очистить ресурсы
        /// </summary>
        /// <param name="disposing">Если управляемый код должен освободить
        /// управляемые ресурсы; в противном случае - false.</param>
	    protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода при помощи редактора кода.
        /// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.UltraWinEditors.EditorButton editorButton5 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateBase));
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.uteDatabaseName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.uteDatabasePath = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.uteDatabaseName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteDatabasePath)).BeginInit();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = (Infragistics.Win.UIElementButtonStyle)17;
            this.ubOK.Location = new System.Drawing.Point(350, 77);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 2;
            this.ubOK.Text = "Создать";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = (Infragistics.Win.UIElementButtonStyle)17;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(431, 77);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 3;
            this.ubCancel.Text = "Отмена";
            // 
            // uteDatabaseName
            // 
            this.uteDatabaseName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteDatabaseName.Location = new System.Drawing.Point(109, 12);
            this.uteDatabaseName.Name = "uteDatabaseName";
            this.uteDatabaseName.Size = new System.Drawing.Size(160, 21);
            this.uteDatabaseName.TabIndex = 0;
            this.uteDatabaseName.Text = "TestDB";
            // 
            // uteDatabasePath
            // 
            this.uteDatabasePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.TextHAlignAsString = "Center";
            editorButton5.Appearance = appearance2;
            editorButton5.Text = "...";
            this.uteDatabasePath.ButtonsRight.Add(editorButton5);
            this.uteDatabasePath.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteDatabasePath.Location = new System.Drawing.Point(109, 41);
            this.uteDatabasePath.Name = "uteDatabasePath";
            this.uteDatabasePath.Size = new System.Drawing.Size(397, 21);
            this.uteDatabasePath.TabIndex = 1;
            this.uteDatabasePath.Text = "C:";
            this.uteDatabasePath.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.uteDatabasePath_EditorButtonClick);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(518, 112);
            this.ksPanel1.TabIndex = 5;
            // 
            // ultraLabel2
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.TextVAlignAsString = "Middle";
            this.ultraLabel2.Appearance = appearance3;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(12, 41);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(87, 14);
            this.ultraLabel2.TabIndex = 6;
            this.ultraLabel2.Text = "Путь к файлам:";
            // 
            // ultraLabel1
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            appearance4.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance4;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(59, 14);
            this.ultraLabel1.TabIndex = 5;
            this.ultraLabel1.Text = "Название:";
            // 
            // FormCreateBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 112);
            this.Controls.Add(this.uteDatabasePath);
            this.Controls.Add(this.uteDatabaseName);
            this.Controls.Add(this.ubCancel);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.ksPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormCreateBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Создание базы данных";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormCreateBase_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormCreateBase_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.uteDatabaseName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteDatabasePath)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Infragistics.Win.Misc.UltraButton ubOK;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor uteDatabaseName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor uteDatabasePath;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
	}
}
