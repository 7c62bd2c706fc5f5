/*
 * Shows a bookmark item's name, description and icon in an editable dialog, and on confirmation
 * writes the edited name and description straight back into that same item. The constructor builds
 * the controls, stores the item and copies its fields into them. OK, or Enter on the OK button,
 * copies the text back and closes, while Cancel closes without assigning the text fields. The icon
 * button opens a separate icon dialog for the item and afterwards reloads the preview from the
 * item.
 */
using System;

namespace Allabex.Core.MonoViews.Forms
{
    using System.Drawing;
    using System.Windows.Forms;
    using Allabex.Core.DomainObjects.Bookmark;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.MonoControls.MonoGtkEditors;
    using Allabex.Core.MonoViews.Controls;

    /// <summary>
    /// Элемент - закладка
    /// </summary>
    public class FormBookmarkProperty : BaseForm
    {
        /// <summary>
        /// The bookmark being edited. Save assigns its properties in place, so the caller sees the
        /// changes through its own reference without any return value.
        /// </summary>
        private readonly BookmarkItem m_item;
        private MonoLabel lbName;
        private MonoButton btnSave;
        private MonoButton btnCancel;
        private KSPanel ksPanel1;
        private KSSeparatorLine ksSeparatorLine1;
        private MonoTextEditor utxtDescription;
        private MonoLabel ultraLabel1;
        private MonoTextEditor utxtName;
        private MonoButton btnSelectIcon;
        private MonoPictureBox pbImage;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public FormBookmarkProperty(BookmarkItem item)
        {
            InitializeComponent();
            Initialize();

            // Assigned before FillForm, which reads every field from it; the controls it fills
            // already exist because InitializeComponent ran first.
            m_item = item;
            FillForm();
        }

        private void FillForm()
        {
            utxtName.Text = m_item.Name;
            utxtDescription.Text = m_item.Description;
            pbImage.Image = FormChangeIcon.GetImage(m_item, true);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void Save()
        {
            m_item.Description = utxtDescription.Text;
            m_item.Name = utxtName.Text;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSelectIcon_Click(object sender, EventArgs e)
        {
            var form = new FormChangeIcon(m_item);
            form.ShowDialog();
            // The preview is reloaded from the item only when the icon dialog reports a non-empty
            // new icon; otherwise the current picture stays.
            if (!String.IsNullOrEmpty(form.NewIcon))
            {
                pbImage.Image = FormChangeIcon.GetImage(m_item, true);
            }
            // ShowDialog blocks until the icon dialog closes, so its NewIcon result is read before
            // the dialog is released here.
            form.Dispose();
        }

        private void utxtName_KeyDown(object sender, MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoKeys.Enter)
            {
                // Enter in the name box only moves focus to OK; a second Enter, handled by
                // btnSave_KeyDown, is what commits the edit.
                btnSave.Focus();
            }
        }

        private void btnSave_KeyDown(object sender, MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoKeys.Enter)
            {
                Save();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lbName = new Allabex.Core.MonoControls.MonoLabel();
            this.btnSave = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.pbImage = new Allabex.Core.MonoControls.MonoPictureBox();
            this.btnSelectIcon = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksSeparatorLine1 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
            this.utxtDescription = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.utxtName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utxtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utxtName)).BeginInit();
            this.SuspendLayout();
            // 
            // lbName
            // 
            var appearance24 = new MonoAppearance();
            appearance24.BackColor = Color.Transparent;
            this.lbName.Appearance = appearance24;
            this.lbName.Location = new Point(10, 16);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(38, 19);
            this.lbName.TabIndex = 1;
            this.lbName.Text = "Имя:";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right));
            this.btnSave.DialogResult = MonoDialogResult.OK;
            this.btnSave.Location = new Point(167, 158);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "OK";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnSave.KeyDown += new MonoKeyEventHandler(this.btnSave_KeyDown);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right));
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new Point(248, 158);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.pbImage);
            this.ksPanel1.Controls.Add(this.btnSelectIcon);
            this.ksPanel1.Controls.Add(this.ksSeparatorLine1);
            this.ksPanel1.Controls.Add(this.utxtDescription);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.utxtName);
            this.ksPanel1.Controls.Add(this.lbName);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnSave);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(335, 193);
            this.ksPanel1.TabIndex = 2;
            // 
            // pbImage
            // 
            this.pbImage.BackColor = Color.Transparent;
            this.pbImage.Location = new Point(12, 97);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new Size(60, 46);
            this.pbImage.SizeMode = MonoPictureBoxSizeMode.CenterImage;
            this.pbImage.TabIndex = 8;
            this.pbImage.TabStop = false;
            // 
            // btnSelectIcon
            // 
            this.btnSelectIcon.ButtonStyle = MonoUIElementButtonStyle.Flat;
            this.btnSelectIcon.Location = new Point(79, 107);
            this.btnSelectIcon.Name = "btnSelectIcon";
            this.btnSelectIcon.Size = new Size(110, 23);
            this.btnSelectIcon.TabIndex = 7;
            this.btnSelectIcon.Text = "Сменить значок...";
            this.btnSelectIcon.Click += new EventHandler(this.btnSelectIcon_Click);
            // 
            // ksSeparatorLine1
            // 
            this.ksSeparatorLine1.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom
                        | MonoAnchorStyles.Left
                        | MonoAnchorStyles.Right));
            this.ksSeparatorLine1.Location = new Point(10, 148);
            this.ksSeparatorLine1.Name = "ksSeparatorLine1";
            this.ksSeparatorLine1.Orientation = MonoOrientation.Horizontal;
            this.ksSeparatorLine1.Size = new Size(310, 2);
            this.ksSeparatorLine1.TabIndex = 6;
            this.ksSeparatorLine1.TabStop = false;
            // 
            // utxtDescription
            // 
            this.utxtDescription.Location = new Point(79, 39);
            this.utxtDescription.Multiline = true;
            this.utxtDescription.Name = "utxtDescription";
            this.utxtDescription.Size = new Size(244, 59);
            this.utxtDescription.TabIndex = 4;
            // 
            // ultraLabel1
            // 
            var appearance26 = new MonoAppearance();
            appearance26.BackColor = Color.Transparent;
            this.ultraLabel1.Appearance = appearance26;
            this.ultraLabel1.Location = new Point(10, 42);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new Size(63, 19);
            this.ultraLabel1.TabIndex = 3;
            this.ultraLabel1.Text = "Описание:";
            // 
            // utxtName
            // 
            this.utxtName.Location = new Point(79, 12);
            this.utxtName.Name = "utxtName";
            this.utxtName.Size = new Size(244, 21);
            this.utxtName.TabIndex = 2;
            // 
            // FormBookmarkProperty
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new Size(335, 193);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormBookmarkProperty";
            this.StartPosition = MonoFormStartPosition.CenterScreen;
            this.Text = "Свойства";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utxtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utxtName)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
